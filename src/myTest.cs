/*
 * Moves this object toward target at speed units per second every frame. At 3.95 seconds it turns
 * the "door" object to yaw 120; at 4 seconds it sets the Animator bool "set" and turns itself to a
 * yaw chosen by build index.
 */
using UnityEngine;

public class myTest : MonoBehaviour
{
    public int speed;
    public Transform target;
    // Use this for initialization
    void Start()
    {
        Invoke("door", 3.95f);
        Invoke("secondAnim", 4);
    }

    // Update is called once per frame
    void Update()
    {
        // MoveTowards stops exactly at the target without overshooting and holds it there after
        // arrival.
        transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
    }

    void secondAnim()
    {
        GetComponent<Animator>().SetBool("set", true);
        if (Application.loadedLevel == 1)
        {
            transform.localEulerAngles = new Vector3(transform.eulerAngles.x, 270, transform.eulerAngles.z);
        }
        // Build indices not listed keep their current yaw.
        if (Application.loadedLevel == 2 || Application.loadedLevel == 3 || Application.loadedLevel == 5 || Application.loadedLevel == 6 || Application.loadedLevel == 7)
        {
            transform.localEulerAngles = new Vector3(transform.eulerAngles.x, 180, transform.eulerAngles.z);
        }
        if (Application.loadedLevel == 4 || Application.loadedLevel == 8 || Application.loadedLevel == 9 || Application.loadedLevel == 10)
        {
            transform.localEulerAngles = new Vector3(transform.eulerAngles.x, 90, transform.eulerAngles.z);
        }
    }
    void door()
    {
        GameObject.Find("door").transform.localEulerAngles = new Vector3(GameObject.Find("door").transform.eulerAngles.x, 120, GameObject.Find("door").transform.eulerAngles.z);
    }
}
