using UnityEngine;

/// <summary>
/// Flying instructions on a "fly" pickup; the player car enables it on touching the pickup.
/// </summary>
public class flyInstructions : MonoBehaviour
{
}
