/// <summary>
/// Gas mask: once on, poison no longer harms the player for the rest of the level, and the mask
/// icons over the poisoned cells go.
/// </summary>
public class MaskBonus : BaseBonus
{
    public override void use(Cell cell)
    {
        base.use(cell);
        GameFacade.instance.player.mask = true;
        PlayerInfo.instance.addAchievProgress(AchievementType.eChemicalProtection, 1);
        GameFacade.instance.playerController.redrawIconsAtSameCell();
    }
}
