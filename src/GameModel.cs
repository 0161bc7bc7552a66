using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// State of one game session: pause, the camera gesture flags and the unpaused play time.
/// </summary>
public class GameModel
{
    public event Action<bool> pauseEvent;

    private float _startTime;
    private float _pauseStart;
    private float _pausedTime;

    public GameModel()
    {
        _startTime = Time.time;
    }

    public bool isPause { get; private set; }
    public bool isDrag { get; set; }
    public bool isZooming { get; set; }

    /// <summary>
    /// Time spent paused is left out of getTime. Listeners hear every call, repeated ones too.
    /// </summary>
    public void PauseGame(bool pause)
    {
        if (pause && !isPause)
        {
            _pauseStart = Time.time;
        }
        else if (!pause && isPause)
        {
            _pausedTime += Time.time - _pauseStart;
        }
        isPause = pause;
        if (pauseEvent != null)
        {
            pauseEvent(pause);
        }
    }

    /// <summary>
    /// Seconds played since the session began, not counting pauses.
    /// </summary>
    public float getTime()
    {
        return (isPause ? _pauseStart : Time.time) - _startTime - _pausedTime;
    }

    /// <summary>
    /// A coroutine's wait that counts only the time the game runs, not pauses, and at least one
    /// frame, so a span of 0 from a missing key cannot loop within a frame.
    /// </summary>
    public IEnumerator waitPlaying(float seconds)
    {
        do
        {
            yield return null;
            if (!isPause)
            {
                seconds -= Time.deltaTime;
            }
        } while (seconds > 0f);
    }
}
