/*
 * Moves a scroll indicator vertically between minY and maxY in step with the leaderboard's swipe
 * position.
 */
using UnityEngine;

public class LeaderboardScroll : MonoBehaviour
{

	[SerializeField]
	private LeaderboardSwipe swiper;
	
	[SerializeField]
	private float minY;
	
	
	[SerializeField]
	private float maxY;
	
	void Update()
	{
	    if (swiper.swipeCtrl != null)
	    {
	        // Skipped when maxValue is 0 or less, which avoids dividing by it when the list has
	        // three rows or fewer.
	        if (swiper.swipeCtrl.maxValue > 0)
	        {
	            transform.localPosition = new Vector3(transform.localPosition.x,
	                Mathf.Lerp(
	                    minY, maxY, (swiper.swipeCtrl.smoothValue/(float) swiper.swipeCtrl.maxValue)),
	                transform.localPosition.z);
	        }
	    }
	}
}
