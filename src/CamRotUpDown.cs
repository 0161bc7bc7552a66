using UnityEngine;

[System.Serializable]
public class CamRotUpDown : MonoBehaviour {
	public int speed = 100;
	/// <summary>
	/// Speed and both limits are stored. Update does nothing with them.
	/// </summary>
	public int upperLimit = 90;
	public int lowerLimit = 10;
	
	// Update is called once per frame
	public virtual void Update (){
	}
}
