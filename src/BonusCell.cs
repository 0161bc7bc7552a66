/*
 * Handles a player stepping onto a bonus cell. It awards the find-bonus score, runs the base
 * poison or idle handling, gives the player the stored bonus type, then swaps in a revealed plain
 * Cell copy and removes the Bonus object.
 */
using UnityEngine;
using System;

public class BonusCell : Cell {

	/// <summary>
	/// Bonus class handed to pickUpBonus; the constructor stores whatever it is given, including
	/// null.
	/// </summary>
	private Type _bonus;

	public BonusCell(int row, int column, Type bonus) : base(row, column) {
		_bonus = bonus;
	}

	public override void Interact(PlayerController playerController) 
	{  
	    GameFacade.instance.player.addScore(Player.ScoreType.eFindBonuses, GameConstants.ScoreTypeToInt[Player.ScoreType.eFindBonuses]);
		base.Interact(playerController);
		playerController.pickUpBonus(_bonus);
		Cell createdCell = Cell.createCell(this);
		GameFacade.instance.changeCell(createdCell);
		GameFacade.instance.field.doSomethingWithNearCell(this, 2);
		playerController.currentCellObject.GetComponent<CellController>().cellModel = createdCell;
		playerController.currentCellObject.GetComponent<CellView>().model = createdCell;
		createdCell.isHidden = false;
		CellsBuilder.instance.deleteElement(playerController.currentCellObject.transform, "Bonus");
	}
}
