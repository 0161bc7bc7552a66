/*
 * Mine cell with three explosion paths: the parameterless Interact when set off without the
 * player, Interact with a player stepping on it, and ExplodeMine for a given scene object. Each
 * calls doSomethingWithNearCell with code 0 and swaps in a revealed plain Cell copy for controller
 * and view. Each also lays bombed ground. The player paths also switch the player to DeadState and
 * apply mineDamage.
 */
using UnityEngine;

public class MineCell : Cell {

    public MineCell(int row, int column) : base(row, column) { }
		
    public override void Interact () {
		GameFacade.instance.field.doSomethingWithNearCell(this, 0);
		Transform cell = GameFacade.instance.getCellTransform(GlobalRow, column);
		CellController controller = cell.gameObject.GetComponent<CellController>();
		ParticleBuilder.instance.PlayParticle(cell.position, "explosion");
		// Copies the model the scene object currently holds rather than this.
		Cell createdCell = Cell.createCell(controller.cellModel);
		GameFacade.instance.changeCell(createdCell);
		controller.cellModel = createdCell;
		cell.gameObject.GetComponent<CellView>().model = createdCell;
		createdCell.isHidden = false;
		CellsBuilder.instance.createBombedGround(this);
    }

    /// <summary>
    /// The player is killed and damaged before the cell is swapped, then moved onto this cell's row
    /// and column.
    /// </summary>
    public override void Interact(PlayerController playerController)
    {
        playerController.changeState(new DeadState(playerController), true);
        GameFacade.instance.player.hit(GameOptionInfo.instance.mineDamage, Player.HitType.eOther);
        ParticleBuilder.instance.PlayParticle(playerController.transform.position, "explosion");
        GameFacade.instance.field.doSomethingWithNearCell(this, 0);
        Cell createdCell = Cell.createCell(this);
        GameFacade.instance.changeCell(createdCell);
        playerController.currentCellObject.GetComponent<CellController>().cellModel = createdCell;
        playerController.currentCellObject.GetComponent<CellView>().model = createdCell;
        createdCell.isHidden = false;
        CellsBuilder.instance.createBombedGround(this);
		playerController.changeCellPosition(this.row, this.column);
    }


    /// <summary>
    /// Works on the object passed in, does not move the player, and calls changeCell only after the
    /// controller and view hold the copy.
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
