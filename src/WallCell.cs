/*
 * Wall segment cell linked to neighbouring segments through previous and next. Its parameterless
 * Interact swaps in a revealed plain Cell copy for model, controller and view, plays an explosion
 * and removes every Wall-named object. It then plays the wall sound and redraws the player's
 * icons.
 */
using UnityEngine;
public class WallCell : Cell
{

    public WallCell(int row, int column) : base(row, column) { }

    /// <summary>
    /// The links are only stored here; the copy made by createCell carries neither of them.
    /// </summary>
    private WallCell _previous;
    private WallCell _next;
    
    public WallCell previous {
        get {
            return this._previous;
        }
        set {
			this._previous = value;
        }
    }
    
    public WallCell next {
        get {
            return this._next;
        }
        set {
			this._next = value;
        }
    }

    public override void Interact()
    {
        Transform cell = GameFacade.instance.getCellTransform(GlobalRow, column);
		Cell createdwall = Cell.createCell(this);
		GameFacade.instance.changeCell(createdwall);
		ParticleBuilder.instance.PlayParticle(cell.position, "Explosion");
		cell.GetComponent<CellController>().cellModel = createdwall;
		cell.GetComponent<CellView>().model = createdwall;
		createdwall.isHidden = false;
		CellsBuilder.instance.deleteElementsWithName(cell, "Wall");
		SoundController.instance.playSound("WallExplosion");
        GameFacade.instance.playerController.redrawIconsAtSameCell();

    }
}
