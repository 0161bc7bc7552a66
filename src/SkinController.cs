using UnityEngine;

/// <summary>
/// The skins page: refreshes every skin card after the chosen skin changes.
/// </summary>
public class SkinController
{
    private static SkinController _instance = new SkinController();
    public static SkinController Instance
    {
        get
        {
            return _instance;
        }
    }

    private SkinController()
    {
    }

    /// <summary>
    /// Cards on a hidden page are skipped; they refresh themselves in OnEnable.
    /// </summary>
    public void UpdateSkins()
    {
        foreach (SkinView view in Object.FindObjectsOfType(typeof(SkinView)))
        {
            view.Update();
        }
    }
}
