/// <summary>
/// Offer of an extra life; BonusPopup adds the life when it is bought.
/// </summary>
public class GlobalHpBonus : BaseBonus
{
}
