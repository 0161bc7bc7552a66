/// <summary>
/// Six values: none, four sides, and a separate gate value.
/// </summary>
public enum GateType
{
	eNone,
	eLeft,
	eTop,
	eRight,
	eBot,
	eGate
}
