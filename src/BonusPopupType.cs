/// <summary>
/// Three popup values, one each for swamp boots, nipper, gas mask.
/// </summary>
public enum BonusPopupType
{
	SwampBoots,
	Nipper,
	GasMask
}
