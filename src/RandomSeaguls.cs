/*
 * Sends a flock of animated seagulls across the scene at intervals. After a start delay, each
 * cycle restarts the child animations one at a time. It then places the flock at a random x, at
 * height 4 and three units below the camera's z. The flock then moves forward along its local z
 * axis until the cycle is stopped.
 */
using UnityEngine;
using System.Collections;

public class RandomSeaguls : MonoBehaviour {

    [SerializeField] float _startDelay = 4f;
    [SerializeField] float _betweenDelay = 200f;

	void Start () 
    {
        StartCoroutine(FreeSeagulls());
	}

    private IEnumerator InitSeagulls()
    {
        Animation[] animations = GetComponentsInChildren<Animation>();
        foreach (Animation anim in animations)
        {
            anim.Stop();
        }

        foreach (Animation anim in animations)
        {
            anim.Play();
            // Staggers the birds so their animations start one second apart and not in sync.
            yield return new WaitForSeconds(1.0f);
        }

        Transform cameraTransform = GameFacade.instance.camera.transform;
        Vector3 randPosition = new Vector3(Random.Range(-7f, 7f), 4, cameraTransform.position.z - 3);
        transform.position = randPosition;

        float time = 0;
        while (true)
        {
            transform.Translate(0, 0, Time.deltaTime * 2f);
            time += Time.deltaTime;

            yield return null;
        }
    }

    private IEnumerator FreeSeagulls()
    {
        yield return new WaitForSeconds(_startDelay);

        while (true)
        {
            // Starting the coroutine by name lets StopCoroutine with the same string end it. After
            // _betweenDelay (200 seconds by default) the flock stops moving, and the next pass
            // restarts it.
            StartCoroutine("InitSeagulls");
            yield return new WaitForSeconds(_betweenDelay);
            StopCoroutine("InitSeagulls");
        }
    }
}
