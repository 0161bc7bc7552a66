/// <summary>
/// A coin; Player.addBonus puts it straight into the purse, so it is never held.
/// </summary>
public class CoinBonus : BaseBonus
{
}
