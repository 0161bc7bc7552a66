/// <summary>
/// First-aid kit: UiController.HealButton spends one to heal the player.
/// </summary>
public class HealthBonus : BaseBonus
{
}
