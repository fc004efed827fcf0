using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Minimap compass: rotates the needle image opposite to the player's heading.
/// </summary>
public class MapCanvasController : MonoBehaviour {


    /// <summary>
    /// Static and assigned by the play controller on every car/plane switch, so it must point at
    /// the active form.
    /// </summary>
    public static Transform playerTransform;
    Image needleImage;
    private float needleRot;
    // Use this for initialization
    void Start () {
        needleRot = 0.0f;
        needleImage = GameObject.Find("needle").GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
	
        if(playerTransform == null){
            // FindGameObjectWithTag returns null when no object has the tag; then wait for a later frame.
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if(player != null) playerTransform = player.transform;
        }
        if(playerTransform != null){
            // The rotation is negated so that the needle turns against the player's yaw. Example:
            // a yaw of 90 gives a needle angle of -90.
            needleImage.transform.rotation = Quaternion.AngleAxis(-playerTransform.transform.eulerAngles.y, needleImage.transform.forward);
        }

    }

}
