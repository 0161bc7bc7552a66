/// <summary>
/// Cuts one wire fence. The fence icon sets which fence of the cell is meant before use.
/// </summary>
public class NipperBonus : BaseBonus
{
    public Fence fence;

    public override void use(Cell cell)
    {
        base.use(cell);
        cell.removeFence(fence);
        CellsBuilder.instance.deleteFence(GameFacade.instance.getCellTransform(cell.GlobalRow, cell.column), fence);
        PlayerInfo.instance.addAchievProgress(AchievementType.eSaboteur, 1);
        GameFacade.instance.playerController.redrawIconsAtSameCell();
    }
}
