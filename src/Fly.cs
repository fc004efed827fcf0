using UnityEngine;

/// <summary>
/// The flying part; isGrounded is set while its ground cube's follower touches a trigger.
/// </summary>
public class Fly : MonoBehaviour
{
    public static bool isGrounded;
}
