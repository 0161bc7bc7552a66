/*
 * Sets off one explosion object again and again at random x positions. It waits a random time
 * within the configured delay range before the first explosion and between each later one.
 */
using UnityEngine;
using System.Collections;

public class RandomExplosions : MonoBehaviour {

    [SerializeField] float _maxDelay;
    [SerializeField] float _maxX;
    [SerializeField] float _minX;
    [SerializeField] float _minDelay;
    [SerializeField] GameObject _explosionPrefab;

	// Use this for initialization
	void Start () {
        // Keeps the explosion hidden until the first delay has passed.
        _explosionPrefab.SetActive(false);
        StartCoroutine(RandomExplosionsCoroutine());
	}

    IEnumerator RandomExplosionsCoroutine()
    {
        yield return new WaitForSeconds(Random.Range(_minDelay, _maxDelay));

        while (true)
        {
            // Reseeds Unity's generator from the whole seconds of game time, so the position and
            // the next delay drawn below depend on that second.
            Random.seed = (int)Time.time;

            _explosionPrefab.transform.localPosition = new Vector3(Random.Range(_minX, _maxX), 0, 0);
            // Turning the object off before turning it on runs OnDisable and OnEnable again, so
            // the explosion restarts even if it is still active from the last one.
            _explosionPrefab.SetActive(false);
            _explosionPrefab.SetActive(true);

            float t = Time.time;

            yield return new WaitForSeconds(Random.Range(_minDelay, _maxDelay));
        }
    }
}
