using UnityEngine;

/// <summary>
/// Sound-effect singleton: plays a named effect when sound is on (PlayerInfo.isSound).
/// </summary>
public class SoundController
{
    private static SoundController _instance = new SoundController();
    public static SoundController instance
    {
        get
        {
            return _instance;
        }
    }

    private SoundController()
    {
    }

    /// <summary>
    /// Logs the effect's name when sounds are on, in the order asked. There is no audio output, so
    /// flag and volume are not used.
    /// </summary>
    public void playSound(string name, bool flag = false, float volume = 1f)
    {
        if (PlayerInfo.instance.isSound)
        {
            Debug.Log("sound: " + name);
        }
    }
}
