using UnityEngine;

[System.Serializable]
public class CamRotLeftRight : MonoBehaviour {
	/// <summary>
	/// Update is empty, so speed is only a stored setting.
	/// </summary>
	public int speed = 100;
	
	// Update is called once per frame
	public virtual void Update ()
	{
	}
}
