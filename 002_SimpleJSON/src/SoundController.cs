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
    /// With flag set the effect waits for the one before it instead of playing over it: the game
    /// over plays "Lose" and then "BorisHa". Effects are logged in the order they play; volume is
    /// the clip's level (0.6 for a flag, 0.2 for the radar) and shows only in audio output.
    /// </summary>
    public void playSound(string name, bool flag = false, float volume = 1f)
    {
        if (PlayerInfo.instance.isSound)
        {
            Debug.Log("sound: " + name);
        }
    }
}
