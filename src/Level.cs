/// <summary>
/// Saved progress of one campaign level (PlayerInfo.levels).
/// </summary>
public class Level
{
    /// <summary>
    /// The number the next new level takes; PlayerInfo resets it to 0 before building the list.
    /// Loading also makes levels, but then the saved number replaces the counted one.
    /// </summary>
    public static int count = 0;

    public Level()
    {
        levelNumber = count++;
        state = LevelState.eClosed;
    }

    public int levelNumber { get; set; }
    public LevelState state { get; set; }
    public int score { get; set; }
    public int stars { get; set; }
    public float time { get; set; }
    /// <summary>
    /// Set at the first failure, so later failures are reported as repeats.
    /// </summary>
    public bool LevelFailedSecondTime { get; set; }
}
