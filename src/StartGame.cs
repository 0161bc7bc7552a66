/*
 * Stops the device screen from dimming or sleeping once the scene starts.
 */
using UnityEngine;

public class StartGame : MonoBehaviour {
    
    void Start() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}
