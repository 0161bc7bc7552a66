/// <summary>
/// Offer that opens the survival mode; BonusPopup opens it when it is bought.
/// </summary>
public class SurvivalModeBonus : BaseBonus
{
}
