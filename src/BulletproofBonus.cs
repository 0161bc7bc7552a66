/// <summary>
/// Body armour: Player.addBonus puts it on at pickup when none is worn, and Player.hit lets it
/// halve four hits other than gas.
/// </summary>
public class BulletproofBonus : BaseBonus
{
}
