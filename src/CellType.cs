/// <summary>
/// Two cell values, free or path, with eFree as zero.
/// </summary>
public enum CellType
{
	eFree,
	ePath
}
