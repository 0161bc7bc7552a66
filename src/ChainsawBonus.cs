/// <summary>
/// Cuts down a palm; the rock cell's Interact sinks it.
/// </summary>
public class ChainsawBonus : BaseBonus
{
    public override void use(Cell cell)
    {
        base.use(cell);
        cell.Interact();
    }
}
