/// <summary>
/// Offer that opens the random mode; BonusPopup opens it when it is bought.
/// </summary>
public class RandomModeBonus : BaseBonus
{
}
