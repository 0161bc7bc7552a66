/*
 * Positions a vertical indicator between minY and maxY by the swipe fraction; halfway through, the
 * default values give 0.78.
 */
using UnityEngine;

public class Slider : MonoBehaviour
{

    [SerializeField]
    private Example3DObjects swiper;

    [SerializeField]
    private float minY = 0.13f;

    [SerializeField]
    private float maxY = 1.43f;


    void Update()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Lerp(minY, maxY, (swiper.swipeCtrl.smoothValue / (float)swiper.swipeCtrl.maxValue)), transform.localPosition.z);
    }
}
