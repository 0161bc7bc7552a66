/*
 * Slides a horizontal indicator between minX and maxX by the fraction smoothValue / maxValue of
 * the shop swipe.
 */
using UnityEngine;

public class SuperShopScroll : MonoBehaviour
{

	[SerializeField]
	private SuperShopSwipe swiper;
	
	[SerializeField]
	private float minX;
	
	[SerializeField]
	private float maxX;

	void Update()
	{
        transform.localPosition = new Vector3(Mathf.Lerp(minX, maxX, (swiper.swipeCtrl.smoothValue / (float)swiper.swipeCtrl.maxValue)), transform.localPosition.y, transform.localPosition.z);
	}
}
