using UnityEngine;

namespace EVP
{
/// <summary>
/// The car's engine input: racePressed is the race (throttle) flag, forced on by a speed-up pickup.
/// </summary>
public class EngineScript : MonoBehaviour
{
    public static bool racePressed;
}
}
