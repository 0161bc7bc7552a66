/// <summary>
/// First-aid kit: heals the player by the first-aid amount, never above the maximum.
/// </summary>
public class HealthBonus : BaseBonus
{
    public override void use(Cell cell)
    {
        PlayerInfo.instance.addAchievProgress(AchievementType.eDesertFox, 1);
        SoundController.instance.playSound("Heal", false);
        base.use(cell);
        GameFacade.instance.player.heal(GameOptionInfo.instance.firstAidHealing);
    }
}
