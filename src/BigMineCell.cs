/*
 * Big mine cell with three explosion paths: a player stepping on it, the parameterless Interact
 * set off from elsewhere, and ExplodeMine for a given scene object. Each path calls
 * doSomethingWithNearCell and replaces the cell's model with a plain Cell copy from createCell, so
 * the mine behaviour is gone afterwards. The copy is revealed, stored in both CellController and
 * CellView, and the scene gets bombed ground. The player paths also switch the player to DeadState
 * and apply damage.
 */
using UnityEngine;

public class BigMineCell : Cell {
	
	public BigMineCell (int row, int column) : base(row, column) { }
	
	/// <summary>
	/// Uses bigMineDamege, while the other two paths use mineDamage, and runs
	/// doSomethingWithNearCell with both 0 and 5. It then moves the player onto this cell's row and
	/// column.
	/// </summary>
	public override void Interact(PlayerController playerController) 
	{
		playerController.changeState(new DeadState(playerController), true);
        GameFacade.instance.player.hit(GameOptionInfo.instance.bigMineDamege, Player.HitType.eOther);
        ParticleBuilder.instance.PlayParticle(playerController.transform.position, "explosion");
		GameFacade.instance.field.doSomethingWithNearCell(this, 0);
		GameFacade.instance.field.doSomethingWithNearCell(this, 5);
		Cell createdCell = Cell.createCell(this);
		GameFacade.instance.changeCell(createdCell);
		playerController.currentCellObject.GetComponent<CellController>().cellModel = createdCell;
		playerController.currentCellObject.GetComponent<CellView>().model = createdCell;
		// The copy inherits isHidden from the mine, so it is cleared here to show the bombed cell.
		createdCell.isHidden = false;
		CellsBuilder.instance.createBombedGround(this);
		playerController.changeCellPosition(this.row, this.column);
	}

    public override void Interact()
    {
        PlayerController playerController = GameFacade.instance.playerController;
        // Harms the player only inside the 3x3 block around the mine, compared by GlobalRow and
        // column. Example: a mine at GlobalRow 10, column 4 hits a player at 9,5 (differences 1
        // and -1) but not one at 8,4 (row difference 2).
        if ((GlobalRow - playerController.cell.GlobalRow >= -1) && (GlobalRow - playerController.cell.GlobalRow <= 1)
            && (column - playerController.cell.column >= -1) && (column - playerController.cell.column <= 1))
        {
            playerController.changeState(new DeadState(playerController), true);
            GameFacade.instance.player.hit(GameOptionInfo.instance.mineDamage, Player.HitType.eOther);
            ParticleBuilder.instance.PlayParticle(playerController.transform.position, "explosion");
        }
        GameFacade.instance.field.doSomethingWithNearCell(this, 0);
        GameFacade.instance.field.doSomethingWithNearCell(this, 5);
        Transform cell = GameFacade.instance.getCellTransform(GlobalRow, column);
        CellController controller = cell.gameObject.GetComponent<CellController>();
        ParticleBuilder.instance.PlayParticle(cell.position, "explosion");
        // Copies controller.cellModel, the model the scene object currently holds, rather than
        // this.
        Cell createdCell = Cell.createCell(controller.cellModel);
        GameFacade.instance.changeCell(createdCell);
        controller.cellModel = createdCell;
        cell.gameObject.GetComponent<CellView>().model = createdCell;
        createdCell.isHidden = false;
        CellsBuilder.instance.createBombedGround(this);

    }


    /// <summary>
    /// Runs only code 0 of doSomethingWithNearCell, does not move the player, and calls changeCell
    /// only after the controller and view already hold the copy.
    /// </summary>
    public void ExplodeMine(PlayerController playerController, GameObject currentCellObject)
    {
        playerController.changeState(new DeadState(playerController), true);
        GameFacade.instance.player.hit(GameOptionInfo.instance.mineDamage, Player.HitType.eOther);
        ParticleBuilder.instance.PlayParticle(playerController.transform.position, "explosion");
        GameFacade.instance.field.doSomethingWithNearCell(this, 0);
        Cell createdCell = Cell.createCell(this);
        currentCellObject.GetComponent<CellController>().cellModel = createdCell;
        currentCellObject.GetComponent<CellView>().model = createdCell;
        createdCell.isHidden = false;
        GameFacade.instance.changeCell(createdCell);
        CellsBuilder.instance.createBombedGround(this);
    }
}
