/// <summary>
/// Three level states: open, closed and passed, open being zero.
/// </summary>
public enum LevelState
{
	eOpen,
	eClosed,
	ePassed
}
