/// <summary>
/// Opens a gate.
/// </summary>
public class KeyBonus : BaseBonus
{
    public override void use(Cell cell)
    {
        base.use(cell);
        cell.Interact();
    }
}
