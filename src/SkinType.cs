/// <summary>
/// Five skin values, with eStandart last at index four.
/// </summary>
public enum SkinType
{
	eBint,
	eEng,
	eSwag,
	eTalib,
	eStandart
}
