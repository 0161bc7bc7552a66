/*
 * Gate cell whose parameterless Interact opens the controller on its Gate child, swaps in a
 * revealed plain Cell copy for model, controller and view, and redraws the player's icons.
 */
using UnityEngine;

public class GateCell : Cell {
	
	private GateType _gateType;

	public GateCell (int row, int column) : base(row, column) {
		gateType = GateType.eNone;
	}

	public GateType gateType {
	    get { return _gateType; }
	    set { _gateType = value; } 
	}

    public override void Interact()
    {		
        Transform cell = GameFacade.instance.getCellTransform(GlobalRow, column);
        // FindChild returns null when no child is named Gate, and GetComponent would then throw.
        cell.FindChild("Gate").GetComponent<GateController>().Open();
        Cell createdCell = Cell.createCell(this);
        GameFacade.instance.changeCell(createdCell);
        cell.GetComponent<CellController>().cellModel = createdCell;
        cell.GetComponent<CellView>().model = createdCell;
        createdCell.isHidden = false;
        GameFacade.instance.playerController.redrawIconsAtSameCell();
    }
}
