/*
 * Replays this object's animation every 5 to 20 seconds. ThunderSound plays a non-looping thunder
 * clip through the shared sound controller.
 */
using UnityEngine;
using System.Collections;

public class RandomThunderLight : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine("ThunderLightCoroutine");
	}

    public IEnumerator ThunderLightCoroutine()
    {
        while (true)
        {
            animation.Play();
            yield return new WaitForSeconds(Random.Range(5f, 20f));
        }
    }
	
    public void ThunderSound()
    {
        SoundController.instance.playSound("Thunder", false);
    }
}
