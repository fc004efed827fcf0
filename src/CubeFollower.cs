using System;
using UnityEngine;

[Serializable]
public class CubeFollower : MonoBehaviour
{
    public Transform cube;
    int contacts;

    public void Update()
    {
        // Unity's overloaded null check also catches a destroyed cube.
        if (cube == null || cube.gameObject == null) return;
        transform.position = cube.position;
    }

    public void OnTriggerEnter() => Fly.isGrounded = ++contacts > 0;

    /// <summary>
    /// The flag clears only when the last overlapping collider is left.
    /// </summary>
    public void OnTriggerExit() => Fly.isGrounded = --contacts > 0;
}
