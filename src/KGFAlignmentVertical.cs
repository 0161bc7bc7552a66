/// <summary>
/// Three vertical alignment values: top, middle and bottom, from zero.
/// </summary>
public enum KGFAlignmentVertical
{
	Top,
	Middle,
	Bottom
}
