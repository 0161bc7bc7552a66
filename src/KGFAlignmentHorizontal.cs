/// <summary>
/// Three horizontal alignment values: left, middle and right, from zero.
/// </summary>
public enum KGFAlignmentHorizontal
{
	Left,
	Middle,
	Right
}
