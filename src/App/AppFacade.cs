/*
 * Holds a single AppFacade, created when the class is first used, behind a private constructor. It
 * passes leaderboard scores to Unity's Social API.
 */
using UnityEngine;

namespace App
{
    /// <summary>
    /// App-level services: the Game Center leaderboards.
    /// </summary>
    public class AppFacade
    {
        private static AppFacade _instance = new AppFacade();
        public static AppFacade instance
        {
            get
            {
                return _instance;
            }
        }

        private AppFacade()
        {
        }

        public void ReportScoreGamecenter(int score, string leaderboardId)
        {
            // The report runs without blocking. A failure only writes a log line and the score is
            // not sent again.
            Social.ReportScore(score, leaderboardId, delegate(bool success)
            {
                if (!success)
                {
                    Debug.Log("REPORT_SCORE_FAILED");
                }
            });
        }
    }
}
