/// <summary>
/// Saved progress of one achievement (PlayerInfo.achievement). Its three ranks are reached at
/// firstLevel (min), secondLevel (mid) and thirdLevel (max); state names the last rank reached.
/// </summary>
public class Achievement
{
    private int _currentValue;

    /// <summary>
    /// For XmlSerializer.
    /// </summary>
    public Achievement()
    {
    }

    public Achievement(AchievementType type, int max, int mid, int min)
    {
        this.type = type;
        firstLevel = min;
        secondLevel = mid;
        thirdLevel = max;
        state = AchievementState.eClosed;
    }

    // The thresholds and state come before currentValue, so a loaded file sets them first and
    // loading reaches no rank again.
    public AchievementType type { get; set; }
    public int firstLevel { get; set; }
    public int secondLevel { get; set; }
    public int thirdLevel { get; set; }
    public AchievementState state { get; set; }

    /// <summary>
    /// The state only rises. Each rank reached in the game scene adds its rank score, and the
    /// pop-up announces the new rank once, even when two ranks are passed at one step.
    /// </summary>
    public int currentValue
    {
        get
        {
            return _currentValue;
        }
        set
        {
            _currentValue = value;
            AchievementState reached = AchievementState.eClosed;
            if (value >= thirdLevel)
            {
                reached = AchievementState.eOpenThird;
            }
            else if (value >= secondLevel)
            {
                reached = AchievementState.eOpenSecond;
            }
            else if (value >= firstLevel)
            {
                reached = AchievementState.eOpenFirst;
            }

            if (reached <= state)
            {
                return;
            }
            AchievementState previous = state;
            state = reached;
            if (UiController.Instance != null)
            {
                for (AchievementState rank = previous + 1; rank <= reached; rank++)
                {
                    Player.ScoreType scoreType = Player.ScoreType.eFirstAchiev + ((int)rank - 1);
                    GameFacade.instance.player.addScore(scoreType, GameConstants.ScoreTypeToInt[scoreType]);
                }
                UiController.Instance.ShowAchievementPopup(this);
            }
        }
    }
}
