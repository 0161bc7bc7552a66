using UnityEngine;

/// <summary>
/// The store's "rate this app" prompt, shown by the system outside the game; asked for at most once
/// a run.
/// </summary>
public class AskForReview
{
    private bool _isAsked;

    private static AskForReview _instance = new AskForReview();
    public static AskForReview Instance
    {
        get
        {
            return _instance;
        }
    }

    private AskForReview()
    {
    }

    public void Ask()
    {
        if (_isAsked)
        {
            return;
        }
        _isAsked = true;
        Debug.Log("review requested");
    }
}
