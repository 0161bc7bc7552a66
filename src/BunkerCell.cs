/*
 * Secondary bunker cell that forwards a player's step to the BunkerCellMain given at construction,
 * exposing that shared main cell through mainCell.
 */
using UnityEngine;
public class BunkerCell : Cell
{
    private BunkerCellMain _main;
    public BunkerCell(int row, int column, BunkerCellMain bunker) : base(row, column)
    {
        _main = bunker;
    }

    public BunkerCellMain mainCell
    {
        get{
            return _main;
        }
    }


    public override void Interact(PlayerController playerController)
    {
        _main.Interact(playerController);
    }
}
