/*
 * Plain walkable cell; a player's step runs only the base poison or idle handling.
 */
using UnityEngine;

public class PathCell : Cell {

	public PathCell (int row, int column) : base(row, column) { }
	
	public override void Interact (PlayerController playerController) 
	{
		base.Interact(playerController);
	}
}
