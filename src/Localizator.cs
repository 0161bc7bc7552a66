using SimpleJSON;
using UnityEngine;

/// <summary>
/// The game's strings by key, read on first use from Resources/localization (a JSON object of
/// "KEY_x": "text" pairs).
/// </summary>
public static class Localizator
{
    private static JSONNode _node;

    public static JSONNode node
    {
        get
        {
            if (_node == null)
            {
                _node = JSONNode.Parse((Resources.Load("localization") as TextAsset).text);
            }
            return _node;
        }
    }
}
