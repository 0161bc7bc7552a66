/// <summary>
/// A knife; kept in the level inventory and counted among the unused bonuses.
/// </summary>
public class KnifeBonus : BaseBonus
{
}
