// Stand-in for 2D Toolkit's tk2dButton: raises ButtonPressedEvent when a left click is released over
// its collider, as seen through any enabled camera, or when the host presses it. A blank placeholder
// left at the root for a missing scene object has no place on screen: only the host presses it.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
	public delegate void ButtonHandlerDelegate(tk2dButton source);

	public event ButtonHandlerDelegate ButtonPressedEvent;

	private void Update()
	{
		if (!Input.GetMouseButtonUp(0) || collider == null || Engine.IsPlaceholder(gameObject) && transform.parent == null)
			return;
		foreach (Camera cam in FindObjectsOfType(typeof(Camera)))
		{
			RaycastHit hit;
			if (cam.enabled && collider.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
			{
				Press();
				return;
			}
		}
	}

	/// <summary>
	/// Raises ButtonPressedEvent, unless the button is disabled or its object inactive.
	/// </summary>
	public void Press()
	{
		if (enabled && gameObject.activeInHierarchy && ButtonPressedEvent != null)
			ButtonPressedEvent(this);
	}
}
