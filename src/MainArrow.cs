/*
 * Places this marker over the player controller's next cell, at height 0.4, each time the player's
 * position changes.
 */
using UnityEngine;

public class MainArrow : MonoBehaviour {

	private PlayerController playerController;
	// Use this for initialization
	void Start () {
		playerController = FindObjectOfType(typeof(PlayerController)) as PlayerController;
		playerController.changePlayerPosition += OnChanPlayerPosition;
	}

	/// <summary>
	/// Row and column are ignored; nextCellObject must be set when the event fires.
	/// </summary>
	private void OnChanPlayerPosition(int row,int column){
		GameObject go = playerController.nextCellObject;
		Vector3 pos = go.transform.position;
		this.transform.position = new Vector3(pos.x,0.4f,pos.z);
	}

	private void OnDestroy(){
		if(playerController != null){
			playerController.changePlayerPosition -= OnChanPlayerPosition;
		}
	}
}
