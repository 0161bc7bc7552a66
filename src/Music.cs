using UnityEngine;

/// <summary>
/// Background-music singleton. The track is kept while music is off and starts again when the
/// player turns music back on.
/// </summary>
public class Music
{
    private string _track;

    private static Music _instance;
    public static Music Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Music();
            }
            return _instance;
        }
    }

    private Music()
    {
        PlayerInfo.instance.musicEvent += OnMusicChanged;
    }

    /// <summary>
    /// A null track stops the music.
    /// </summary>
    public void ChangeTrack(string trackName)
    {
        _track = trackName;
        if (PlayerInfo.instance.isMusic && trackName != null)
        {
            Debug.Log("music: " + trackName);
        }
    }

    private void OnMusicChanged(PlayerInfo info)
    {
        if (info.isMusic && _track != null)
        {
            Debug.Log("music: " + _track);
        }
    }
}
