/// <summary>
/// Offer that opens the puzzle mode; BonusPopup opens it when it is bought.
/// </summary>
public class PuzzleModeBonus : BaseBonus
{
}
