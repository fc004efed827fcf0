/*
 * Shows GameOverReason after this object leaves the "Base" trigger and stays out for two
 * one-second ticks.
 */
using UnityEngine;

public class test : MonoBehaviour {

    public GameObject GameOverReason;
    int timer = 2;
	void Start () {
        GameOverReason.SetActive(false);

	}

	void Update () {
	
	}

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "Base")
        {
            // Each exit starts the two-second count afresh.
            timer = 2;
            InvokeRepeating("counter", 1, 1);
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.name == "Base")
        {
            // OnTriggerStay runs on each physics step while inside, so returning to Base stops the
            // pending count.
            CancelInvoke("counter");
        }

    }

    void counter()
    {
        timer--;
        if (timer <= 0)
        {
            print("Game Over Hereeeee");
            GameOverReason.SetActive(true);
            CancelInvoke("counter");
        }
    }
}
