/*
 * Moves a vertical indicator in step with the statistics list and hides it when the list is too
 * short to scroll.
 */
using UnityEngine;

public class StattisticScroll : MonoBehaviour
{
    [SerializeField]
    private tk2dSlicedSprite sprite;

	[SerializeField]
	private StatisticSwipe swiper;

	[SerializeField]
	private float minY;


	[SerializeField]
	private float maxY;

    void OnEnable()
    {
        sprite.renderer.enabled = true;
    }

    void OnBecameVisible()
    {
        // A maxValue below zero means two rows or fewer; OnEnable shows the sprite again on the
        // next activation.
        if (swiper.swipeCtrl.maxValue < 0)
            sprite.renderer.enabled = false;
    }

	void Update()
	{
        if (swiper.swipeCtrl.maxValue > 0)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Lerp(minY, maxY, (swiper.swipeCtrl.smoothValue / (float)swiper.swipeCtrl.maxValue)), transform.localPosition.z);
        }
	}
}
