using System.Collections.Generic;

/// <summary>
/// Build flavour flags and the points each score type is worth.
/// </summary>
public static class GameConstants
{
    public static bool IsDebug = false;
    public static bool IsPaidVersion = false;
    public static bool IsWithoutMoney = false;
    /// <summary>
    /// Cleared when a game is left for the menu.
    /// </summary>
    public static bool isConfig = false;

    /// <summary>
    /// Points per unit. Every type needs a non-zero value, because Player.getScoreFormat divides by
    /// it. eDamage is -10, so each hit takes ten points and, in Field.calculateStars, one star;
    /// eTime is 10 per second under the target time; coins, found coins and found lives count 1
    /// each, so the statistics show their numbers.
    /// </summary>
    public static Dictionary<Player.ScoreType, int> ScoreTypeToInt = new Dictionary<Player.ScoreType, int>
    {
        { Player.ScoreType.eOpenCells, 1 },
        { Player.ScoreType.eOpenLines, 5 },
        { Player.ScoreType.eFindBonuses, 10 },
        { Player.ScoreType.eDestroyed, 20 },
        { Player.ScoreType.eCorrectFlag, 10 },
        { Player.ScoreType.eIncorrectFlag, -10 },
        { Player.ScoreType.eDamage, -10 },
        { Player.ScoreType.eUnusedBonuses, 5 },
        { Player.ScoreType.eTime, 10 },
        { Player.ScoreType.eRemainHealth, 10 },
        { Player.ScoreType.eFirstAchiev, 50 },
        { Player.ScoreType.eSecondAchiev, 100 },
        { Player.ScoreType.eThirdAchiev, 150 },
        { Player.ScoreType.eLevelCoin, 1 },
        { Player.ScoreType.eFindCoin, 1 },
        { Player.ScoreType.eFindHp, 1 },
        { Player.ScoreType.eHitGoalArea, 50 },
    };
}
