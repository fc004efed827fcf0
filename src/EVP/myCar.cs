/*
 * Drives the player car's shooting and trigger pickups. Start clears EngineScript.racePressed and
 * sets global volume from the stored "volume" preference. Update keeps racePressed forced on once
 * a speed pickup has been taken, and fires on Left Control. Firing only happens while
 * myPlayController.isCar is set. Trigger contacts flag level completion, consume "speedUp" pickups
 * and enable flyInstructions on "fly" objects.
 */
using UnityEngine;

namespace EVP
{
public class myCar : MonoBehaviour
{	
	
	public GameObject bullet;
	public float fireRate = 0.5F;
	public AudioClip fireSound;
	AudioSource audio;
	private bool isAd;
  
	
    /// <summary>
    /// Game time before which another shot is ignored; with fireRate 0.5, a shot at Time.time 10
    /// blocks firing until after 10.5.
    /// </summary>
    float nextFire;

    // Use this for initialization
    void Start ()
    {
        racePressedSpeed = false;
        EngineScript.racePressed = false;

		// Any stored value other than 1, including an unset key (read as 0), mutes.
		if(PlayerPrefs.GetInt("volume")==1){
        AudioListener.volume=1;
        }else{
        AudioListener.volume =0;
        }

        audio = GetComponent<AudioSource>();
    }
    bool racePressedSpeed;
    void Update()
    {
        // Once set, the flag is never cleared, so racePressed is reasserted every frame for the
        // rest of this object's life.
        if (racePressedSpeed)
        {
            EngineScript.racePressed = true;
        }
        if (Input.GetKeyDown(KeyCode.LeftControl) && Time.time > nextFire)
        {
            nextFire = Time.time + fireRate;
            fire();
        }
    }

	
   public void fire()
	{
           
        if (myPlayController.isCar)
        {
            
                // The muzzle is looked up by name on every shot, and the bullet takes the car's
                // rotation.
                Instantiate(this.bullet, GameObject.Find("muzzle").transform.position, transform.rotation);
                audio.PlayOneShot(fireSound, 1F);
           
        }
	}

    void OnTriggerStay(Collider other)
    {
       

    }

    void OnCollisionEnter(Collision other)
    {
       
    }


	void OnTriggerEnter(Collider other)
	{
        if (other.gameObject.name == "finish")
        {
            myPlayController.isLevelComplete = true;
        }
        if (other.gameObject.CompareTag("speedUp"))
        {
            racePressedSpeed = true;
            // Destroying the pickup stops it from triggering again.
            Destroy(other.gameObject);
        }
        if (other.gameObject.CompareTag("fly"))
        {
            other.gameObject.GetComponent<flyInstructions>().enabled = true;
        }
	}
	                               
    private void levelFail()
    {
        if (isAd)
        {
            myPlayController.isGameOver = true;
            isAd = false;
        }
    }
}
}
