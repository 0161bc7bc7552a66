using UnityEngine;

/// <summary>
/// Every method is empty, so this component currently has no effect.
/// </summary>
public class SmoothZoomGui : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{
		
	}
}
