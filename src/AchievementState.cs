/// <summary>
/// Four values: one closed state and three numbered open states.
/// </summary>
public enum AchievementState
{
	eClosed,
	eOpenFirst,
	eOpenSecond,
	eOpenThird
}
