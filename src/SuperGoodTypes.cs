/// <summary>
/// Four good type values, with eNone first as the zero value.
/// </summary>
public enum SuperGoodTypes
{
	eNone,
	eDollars,
	eHealth,
	eTapjoy
}
