/*
 * Swamp cell with no behaviour of its own; a player's step runs the base Cell handling.
 */
using UnityEngine;

public class SwampCell : Cell {

	public SwampCell (int row, int column) : base(row, column) { }
}
