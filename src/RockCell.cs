/*
 * Rock-type cell whose rockSize, starting at eNotDefined, selects a variant from walls and corners
 * to palm and small or big rocks. Its parameterless Interact swaps in a plain Cell copy for the
 * model, controller and view. It then destroys the palm object on the cell.
 */
using System;
using UnityEngine;
public class RockCell : Cell
{
    public enum RockSize
    {
        eNotDefined,
        eNone,
        eWall,
        eCornerLT,
        eCornerRT,
        eCornerLB,
        eCornerRB,
        ePalm,
        eSmall,
        eBig
    }
    ;

    private RockSize _rockSize;
    public RockCell(int row, int column) : base(row, column)
    {
		_rockSize = RockSize.eNotDefined;
    }
    
    public RockSize rockSize {
		get{ return _rockSize; }
		set{_rockSize = value;}
		}


    public override void Interact()
    {
        Transform cell = GameFacade.instance.getCellTransform(GlobalRow, column);
        Cell createdCell = Cell.createCell(this);
        GameFacade.instance.changeCell(createdCell);
        cell.GetComponent<CellController>().cellModel = createdCell;
        cell.GetComponent<CellView>().model = createdCell;		
		PalmDestructionProcess();
    }
	
	/// <summary>
	/// Scans the direct children for ones named Palm, keeping the last match, and passes the cell
	/// to its PalmDestruction. With no such child or component it throws, after Interact has
	/// already replaced the model.
	/// </summary>
	private void PalmDestructionProcess ()
	{
		Transform cell = GameFacade.instance.getCellTransform(GlobalRow, column);
		
		PalmDestruction destruction = null;
		
		foreach(Transform child in cell)
		{
			if(child.name == "Palm")
			{
				destruction = child.GetComponent<PalmDestruction>();
			}
		}
		
		if (destruction == null)
		{
			throw new Exception("There is no PalmDestruction in palm");
		}
		
		destruction.DestroyPalm(cell);
	}
}
