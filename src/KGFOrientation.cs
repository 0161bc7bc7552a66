/// <summary>
/// Two orientation values, horizontal and vertical, with horizontal as zero.
/// </summary>
public enum KGFOrientation
{
	Horizontal,
	Vertical
}
