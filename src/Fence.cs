/// <summary>
/// Four side values: left, up, right and down, from zero.
/// </summary>
public enum Fence
{
	eLeft,
	eUp,
	eRight,
	eDown
}
