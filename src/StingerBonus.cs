/// <summary>
/// Stinger: shoots down the plane overhead before it strikes. The cell is not used.
/// </summary>
public class StingerBonus : BaseBonus
{
    public override void use(Cell cell)
    {
        base.use(cell);
        GameFacade.instance.field.planes.ShootDown();
        PlayerInfo.instance.addAchievProgress(AchievementType.eAntiaircrafter, 1);
    }
}
