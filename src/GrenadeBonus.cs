/// <summary>
/// Blows up a wall segment or a whole bunker.
/// </summary>
public class GrenadeBonus : BaseBonus
{
    /// <summary>
    /// Any part of a bunker stands for its main cell. The cell's own Interact does the blast.
    /// </summary>
    public override void use(Cell cell)
    {
        base.use(cell);
        if (cell is BunkerCell)
        {
            cell = ((BunkerCell)cell).mainCell;
        }
        cell.Interact();
    }
}
