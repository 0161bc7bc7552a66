// Stand-in for the Swipe Control asset's SwipeControl: turns mouse drags inside its mouse rect into
// whole steps, currentValue in 0..maxValue, that smoothValue eases toward. Drags run along x; a drag to
// the left steps forward, as does a click near the right edge when clickEdgeToSwitch is on.
using UnityEngine;

public class SwipeControl : MonoBehaviour
{
	public bool skipAutoSetup;

	public bool clickEdgeToSwitch;

	public int startValue;

	public int currentValue;

	public int maxValue;

	public float smoothValue;

	/// <summary>
	/// Pixels of drag per step.
	/// </summary>
	public float partWidth = 100f;

	/// <summary>
	/// In GUI coordinates: y from the top of the screen.
	/// </summary>
	protected Rect mouseRect;

	private bool dragging;

	private Vector2 dragStart;

	private int dragStartValue;

	public void SetMouseRect(Rect rect)
	{
		mouseRect = rect;
	}

	public void Setup()
	{
		currentValue = startValue;
		smoothValue = startValue;
	}

	private void Start()
	{
		if (!skipAutoSetup)
			Setup();
	}

	private void Update()
	{
		Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		if (Input.GetMouseButtonDown(0) && mouseRect.Contains(mouse))
		{
			dragging = true;
			dragStart = mouse;
			dragStartValue = currentValue;
		}
		if (dragging)
		{
			int value = dragStartValue + Mathf.RoundToInt(Forward(mouse - dragStart) / partWidth);
			if (Input.GetMouseButtonUp(0))
			{
				dragging = false;
				// Released without a step's worth of drag: a click.
				if (clickEdgeToSwitch && value == dragStartValue)
					value += EdgeStep(mouse);
			}
			currentValue = Mathf.Clamp(value, 0, Mathf.Max(maxValue, 0));
		}
		smoothValue = Mathf.Lerp(smoothValue, currentValue, Time.deltaTime * 10f);
	}

	/// <summary>
	/// The forward part of a drag: leftward here (GUI x falling).
	/// </summary>
	protected virtual float Forward(Vector2 drag)
	{
		return -drag.x;
	}

	/// <summary>
	/// -1 for a click in the first quarter of the rect, 1 in the last, else 0.
	/// </summary>
	protected virtual int EdgeStep(Vector2 click)
	{
		float edge = mouseRect.width / 4f;
		return click.x < mouseRect.xMin + edge ? -1 : click.x > mouseRect.xMax - edge ? 1 : 0;
	}
}
