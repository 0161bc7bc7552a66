/*
 * Maps game moments to named content placements and requests them through PlayHavenManager.
 * Unity's scene-load callback drives it. On the first load of level 1 it opens a notification and,
 * 0.3 seconds later, the launch content. On later loads of level 1 it reads two flags, set from
 * elsewhere, to request main-menu or between-locations content. Other code reaches it through the
 * static Instance.
 */
using PlayHaven;

using UnityEngine;

using Debug = UnityEngine.Debug;

public class PlayHavenController : MonoBehaviour
{
    private const string gameLaunch = "game_launch";
    private const string mainMenu = "main_menu";
    private const string moreGames = "more_games";
    private const string subscribe = "subscribe";
    private const string betweenLocations = "between_locations";
    private const string versionComplete = "version_complete";
    public bool isNotFirstLaunch;
    public bool isAfterDie;
    public bool isAfterCompleteLevel;
    private PlayHavenContentRequester requester;

    public static PlayHavenController Instance
    {
        get; private set;
    }

    /// <summary>
    /// Each construction overwrites Instance, so it points at the most recently built controller;
    /// nothing here clears it when that object is destroyed.
    /// </summary>
    public PlayHavenController()
    {
        PlayHavenController.Instance = this;
    }

    /// <summary>
    /// Only level index 1 triggers requests. If both flags are set, only isAfterDie is handled and
    /// cleared, so isAfterCompleteLevel stays true and fires on the next load of level 1.
    /// </summary>
    public void OnLevelWasLoaded(int level)
    {
        if (level == 1)
        {
            if (this.isNotFirstLaunch)
            {
                if (this.isAfterDie)
                {
                    this.MainMenu();
                    this.isAfterDie = false;
                }
                else if (this.isAfterCompleteLevel)
                {
                    this.BetweenLocations();
                    this.isAfterCompleteLevel = false;
                }
            }
            else
            {
                PlayHavenManager.Instance.OpenNotification();
                // Invoke finds GameLaunch by its name, so renaming that method silently stops the
                // delayed launch request.
                base.Invoke("GameLaunch", 0.3f);
                this.isNotFirstLaunch = true;
            }
        }
    }

    public void GameLaunch()
    {
        UnityEngine.Debug.Log("PLAY_HAVEN_GAME_LAUNCH");
        PlayHavenManager.Instance.Open();
    }

    public void MainMenu()
    {
        PlayHavenManager.Instance.ContentRequest("main_menu");
    }

    public void MoreGames()
    {
        PlayHavenManager.Instance.ContentRequest("more_games");
    }

    public void Subscribe()
    {
        PlayHavenManager.Instance.ContentRequest("subscribe");
    }

    public void BetweenLocations()
    {
        PlayHavenManager.Instance.ContentRequest("between_locations");
    }

    public void VersionComplete()
    {
        PlayHavenManager.Instance.ContentRequest("version_complete");
    }

    /// <summary>
    /// Requests content again by its numeric request id rather than by placement name.
    /// </summary>
    private void SuccesPreloadHandler(int requestId)
    {
        PlayHavenManager.Instance.ContentRequest(requestId);
    }

    private void PauseHandler(int requestId)
    {
    }

    private void RefreshHandler(int requestId, DismissType dismissType)
    {
        Debug.Log("PLAY_HAVEN_REFRESH_HANDLER");
    }

    private void RegisterFailedHandler(int requestId, string description)
    {
        Debug.Log("PLAY_HAVEN_REGISTER_FAIL_HANDLER");
    }
}
