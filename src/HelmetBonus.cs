/// <summary>
/// Helmet: Player.addBonus puts it on at pickup when none is worn, and Player.hit spends it on a
/// hit other than gas.
/// </summary>
public class HelmetBonus : BaseBonus
{
}
