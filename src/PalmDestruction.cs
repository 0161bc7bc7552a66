/*
 * Sinks a palm by its own height over 1.4 seconds with a detached particle effect, then removes
 * the cell's palm elements, plays a sound and has the field recompute its numbers.
 */
using UnityEngine;
using System.Collections;

public class PalmDestruction : MonoBehaviour
{
    [SerializeField]
    private GameObject _particleSystem;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {

    }

    public void DestroyPalm(Transform cellTransform)
    {
        StartCoroutine(processPalmDestruction(cellTransform));
    }

    IEnumerator processPalmDestruction(Transform cellTransform)
    {
        GameFacade.instance.playerController.redrawIconsAtSameCell();

        GameFacade.instance.playerController.transform.LookAt(cellTransform);

        Vector3 start = transform.position;
        Vector3 end = new Vector3(transform.position.x,
                                    transform.position.y - transform.renderer.bounds.size.y, 
                                    transform.position.z);

        // Unparented so the effect stays in place while the palm moves down.
        _particleSystem.transform.parent = null;
        _particleSystem.SetActive(true);
        const float time = 1.4f;

        var t = 0f;

        while (t < 1f)
        {
            yield return null;

            // t reaches 1 after 1.4 s of frames; at 60 fps that is about 84 frames.
            t += Time.deltaTime / time;

            transform.position = Vector3.Lerp(start, end, t);

            // The effect is destroyed in the last tenth of the sink, about 0.14 s before the palm
            // stops.
            if (t >= 0.9f)
            {
                Destroy(_particleSystem);
            }
        }

        CellsBuilder.instance.deleteElementsWithName(cellTransform, "Palm");

        SoundController.instance.playSound("WallExplosion", false);

        GameFacade.instance.field.initNumbers();
   }
}
