/*
 * Shows or hides this arrow for one neighbour of the player, the cell at this object's offsets
 * from the player's row and column, whenever the player controller reports a new position. It
 * starts hidden in Start and unsubscribes when destroyed.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour {
	[SerializeField] private int offsetX;
	[SerializeField] private int offsetY;
	private PlayerController playerController;
	// Use this for initialization
	void Start () {
		this.gameObject.SetActive(false);
		playerController = FindObjectOfType(typeof(PlayerController)) as PlayerController;
		playerController.changePlayerPosition += OnChanPlayerPosition;
	}

	private void OnChanPlayerPosition(int row,int column){
		if(GameFacade.instance.field.isFreeFinish(row + offsetY,column + offsetX)){
			this.gameObject.SetActive(true);
		}else if(GameFacade.instance.field.isFree(row + offsetY,column + offsetX)){
			// getCell takes the column first, unlike isFree, which takes the row first.
			Cell tmp = GameFacade.instance.field.getCell(column + offsetX,row + offsetY);
			// With a BombCount of 0 on the player's cell the neighbour is marked isArrow and
			// green; a marked cell keeps its arrow later even beside bombs, and any other free
			// cell hides it.
			if(playerController.cell.BombCount == 0){
				this.gameObject.SetActive(true);
				tmp.isArrow = true;
				tmp.isGreen = true;
			}else if(tmp.isArrow){
				this.gameObject.SetActive(true);
				tmp.isGreen = true;
			}else{
				this.gameObject.SetActive(false);
			}
		}else{
			this.gameObject.SetActive(false);
		}
	}

	private void OnDestroy(){
		if(playerController != null){
			playerController.changePlayerPosition -= OnChanPlayerPosition;
		}
	}
}
