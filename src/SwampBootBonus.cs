/// <summary>
/// Swamp boots: once on, the player may walk through the swamp for the rest of the level.
/// </summary>
public class SwampBootBonus : BaseBonus
{
    public override void use(Cell cell)
    {
        base.use(cell);
        GameFacade.instance.player.boots = true;
        PlayerInfo.instance.addAchievProgress(AchievementType.eSusanin, 1);
        GameFacade.instance.playerController.redrawIconsAtSameCell();
    }
}
