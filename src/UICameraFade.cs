/*
 * Fades a black dimmer sprite from opaque to clear each time this object is enabled, then hides
 * the dimmer.
 */
using UnityEngine;
using System.Collections;

public class UICameraFade : MonoBehaviour {

    public tk2dSprite dimmer;

	// Use this for initialization
	void OnEnable () 
    {
        Fade();
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public void Fade()
    {
        dimmer.color = new Color(0, 0, 0, 1);
        StartCoroutine(FadeCoroutine());
    }

    IEnumerator FadeCoroutine()
    {
        dimmer.gameObject.SetActive(true);
        while (dimmer.color.a > 0)
        {
            // Alpha drops by the frame time, so the fade takes about one second. The loop ends
            // once alpha reaches zero or below.
            dimmer.color -= new Color(0, 0, 0, Time.deltaTime);
            yield return null;
        }

        dimmer.gameObject.SetActive(false);
    }
}
