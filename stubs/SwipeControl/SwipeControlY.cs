// Stand-in for the Swipe Control asset's SwipeControlY: SwipeControl along y; a drag upward steps
// forward, as does a click near the bottom edge when clickEdgeToSwitch is on.
using UnityEngine;

public class SwipeControlY : SwipeControl
{
	/// <summary>
	/// Upward (GUI y falling).
	/// </summary>
	protected override float Forward(Vector2 drag)
	{
		return -drag.y;
	}

	protected override int EdgeStep(Vector2 click)
	{
		float edge = mouseRect.height / 4f;
		return click.y < mouseRect.yMin + edge ? -1 : click.y > mouseRect.yMax - edge ? 1 : 0;
	}
}
