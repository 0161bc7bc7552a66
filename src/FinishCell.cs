/*
 * Finish cell: a player's step finds the scene's UiController, shows the win view and plays the
 * Win sound. isMiddle is stored but not read here.
 */
using UnityEngine;
using System;

public class FinishCell : Cell {
	
	public FinishCell (int row, int column) : base(row, column) {
		isMiddle = false;
	}
	
	public bool isMiddle { get; set; }
	
	public override void Interact (PlayerController playerController) {
		UiController controller = (UiController)UnityEngine.Object.FindObjectOfType(typeof(UiController));
		controller.showWinView();
		SoundController.instance.playSound("Win");
	}
}
