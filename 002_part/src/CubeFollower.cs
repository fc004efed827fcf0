using System;
using UnityEngine;

[Serializable]
public class CubeFollower : MonoBehaviour
{
    public Transform cube;

    public void Update()
    {
        // Unity's overloaded null check also catches a destroyed cube.
        if (cube == null || cube.gameObject == null) return;
        transform.position = cube.position;
    }

    public void OnTriggerEnter() => Fly.isGrounded = true;

    /// <summary>
    /// Any trigger exit clears the flag, even if another collider still overlaps.
    /// </summary>
    public void OnTriggerExit() => Fly.isGrounded = false;
}
