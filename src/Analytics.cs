/*
 * Gathers one level's counts and a few one-off events, and writes each as a Debug.Log line with
 * the "analytics: " prefix. Gameplay code raises the public static counters while a level runs.
 * SendEndLevelAnalytics puts them all into one line and then zeroes them. It has to run once at
 * each level end, or the next level's line also holds the last level's counts. The other Send
 * methods each log a single event at once and keep no state, except the campaign-failed guard.
 */
using UnityEngine;

/// <summary>
/// Analytics events, written to the log as "analytics: ..." lines (no analytics service here).
/// The counters gather one level's use and purchases of bonuses; SendEndLevelAnalytics reports
/// and clears them.
/// </summary>
public static class Analytics
{
    /// <summary>
    /// The ten used counters go into the used= list of the end-level line in the order they are
    /// declared here.
    /// </summary>
    public static int NumberOfGrenadesUsedOnLevel;
    public static int NumberOfBodyArmorsUsedOnLevel;
    public static int NumberOfHelmetsUsedOnLevel;
    public static int NumberOfGasMasksUsedOnLevel;
    public static int NumberOfNippersUsedOnLevel;
    public static int NumberOfSwampBootsUsedOnLevel;
    public static int NumberOfChainsawsUsedOnLevel;
    public static int NumberOfMedkitsUsedOnLevel;
    public static int NumberOfStingersUsedOnLevel;
    public static int NumberOfDynamitsUsedOnLevel;

    /// <summary>
    /// The six bought counters go into the bought= list in the order they are declared here.
    /// </summary>
    public static int NuberOfGrenadesBoughtOnLevel;
    public static int NuberOfGasMasksBoughtOnLevel;
    public static int NuberOfNippersBoughtOnLevel;
    public static int NuberOfSwampBootsBoughtOnLevel;
    public static int NumberOfChainsawsBoughtOnLevel;
    public static int NumberOfKeysBoughtOnLevel;

    public static int CoinsEarnedInLevel;
    public static int MaxLineReached;
    public static bool LevelCompleted;

    /// <summary>
    /// Blocks repeats, so SendCampaignFailed logs only once until ResetCampaignFailed clears this
    /// flag.
    /// </summary>
    private static bool campaignFailedSent;

    private static void Send(string message)
    {
        Debug.Log("analytics: " + message);
    }

    public static void Init()
    {
        Send("session");
    }

    /// <summary>
    /// Sent once each time the lives run out; a life regained (ResetCampaignFailed) arms it again.
    /// </summary>
    public static void SendCampaignFailed()
    {
        if (!campaignFailedSent)
        {
            campaignFailedSent = true;
            Send("campaign failed");
        }
    }

    public static void ResetCampaignFailed()
    {
        campaignFailedSent = false;
    }

    public static void SendEndLevelAnalytics()
    {
        // The level is shown counted from one, and each list is joined with commas. For example,
        // currentLevel 0 with two grenades and one medkit used gives "level end <mode> 1 ...
        // used=2,0,0,0,0,0,0,1,0,0".
        Send(string.Format("level end {0} {1} completed={2} line={3} coins={4} used={5} bought={6}",
            PlayerInfo.instance.gameMode, PlayerInfo.instance.currentLevel + 1, LevelCompleted, MaxLineReached, CoinsEarnedInLevel,
            string.Join(",", NumberOfGrenadesUsedOnLevel, NumberOfBodyArmorsUsedOnLevel, NumberOfHelmetsUsedOnLevel, NumberOfGasMasksUsedOnLevel,
                NumberOfNippersUsedOnLevel, NumberOfSwampBootsUsedOnLevel, NumberOfChainsawsUsedOnLevel, NumberOfMedkitsUsedOnLevel,
                NumberOfStingersUsedOnLevel, NumberOfDynamitsUsedOnLevel),
            string.Join(",", NuberOfGrenadesBoughtOnLevel, NuberOfGasMasksBoughtOnLevel, NuberOfNippersBoughtOnLevel,
                NuberOfSwampBootsBoughtOnLevel, NumberOfChainsawsBoughtOnLevel, NumberOfKeysBoughtOnLevel)));

        // Every value reported above is zeroed after the line is sent, so each level's line counts
        // only that level.
        NumberOfGrenadesUsedOnLevel = NumberOfBodyArmorsUsedOnLevel = NumberOfHelmetsUsedOnLevel = NumberOfGasMasksUsedOnLevel = 0;
        NumberOfNippersUsedOnLevel = NumberOfSwampBootsUsedOnLevel = NumberOfChainsawsUsedOnLevel = NumberOfMedkitsUsedOnLevel = 0;
        NumberOfStingersUsedOnLevel = NumberOfDynamitsUsedOnLevel = 0;
        NuberOfGrenadesBoughtOnLevel = NuberOfGasMasksBoughtOnLevel = NuberOfNippersBoughtOnLevel = 0;
        NuberOfSwampBootsBoughtOnLevel = NumberOfChainsawsBoughtOnLevel = NumberOfKeysBoughtOnLevel = 0;
        CoinsEarnedInLevel = MaxLineReached = 0;
        LevelCompleted = false;
    }

    public static void SendFailLevelFirstTime(int levelNumber)
    {
        // levelNumber is counted from zero. The parentheses make the +1 an addition before
        // concatenation, so 4 logs "failed first time 5" and not "41".
        Send("level failed first time " + (levelNumber + 1));
    }

    public static void SendFailLevelNotFirstTime(int levelNumber)
    {
        Send("level failed again " + (levelNumber + 1));
    }

    public static void SendFinishLevelFirstTime(int levelNumber)
    {
        Send("level finished first time " + (levelNumber + 1));
    }

    public static void SendFinishLevelNotFirstTime(int levelNumber)
    {
        Send("level finished again " + (levelNumber + 1));
    }

    /// <summary>
    /// Only the name passed in is logged, not a price or a count.
    /// </summary>
    public static void SendGoodAnalytics(string goodName)
    {
        Send("good bought " + goodName);
    }

    public static void SendHelpClicked()
    {
        Send("help clicked");
    }

    public static void SendMoreGamesClicked()
    {
        Send("more games clicked");
    }

    public static void SendRandomLevelOpened(bool isCompleteCampaign)
    {
        // The bool is written as True or False.
        Send("random mode opened campaign complete=" + isCompleteCampaign);
    }

    public static void SendSurvivalLevelOpened(bool isCompleteCampaign)
    {
        Send("survival mode opened campaign complete=" + isCompleteCampaign);
    }
}
