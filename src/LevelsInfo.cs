using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// The level table from Resources/levels, an XML property list whose root array holds one
/// dictionary per level: 0 to 29 the campaign, then RandomLevel and SurvivalLevel, the field
/// pieces of those modes.
/// </summary>
public class LevelsInfo
{
    public const int RandomLevel = 30;
    public const int SurvivalLevel = 31;

    private List<LevelInfo> levels = new List<LevelInfo>();

    private static LevelsInfo _instance;
    public static LevelsInfo instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LevelsInfo();
            }
            return _instance;
        }
    }

    private LevelsInfo()
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml(((TextAsset)Resources.Load("levels")).text);
        foreach (Hashtable level in (ArrayList)parse(document.DocumentElement.FirstChild))
        {
            levels.Add(new LevelInfo(level));
        }
    }

    public LevelInfo getLevelInfo(int levelNumber)
    {
        return levels[levelNumber];
    }

    /// <summary>
    /// integer gives int, real float, string string, true/false bool, array ArrayList and dict a
    /// Hashtable of its key/value pairs.
    /// </summary>
    private static object parse(XmlNode node)
    {
        switch (node.Name)
        {
            case "integer":
                return int.Parse(node.InnerText, CultureInfo.InvariantCulture);
            case "real":
                return float.Parse(node.InnerText, CultureInfo.InvariantCulture);
            case "string":
                return node.InnerText;
            case "true":
                return true;
            case "false":
                return false;
            case "array":
                ArrayList array = new ArrayList();
                foreach (XmlNode child in node.ChildNodes)
                {
                    array.Add(parse(child));
                }
                return array;
            default:
                Hashtable dict = new Hashtable();
                for (XmlNode key = node.FirstChild; key != null; key = key.NextSibling.NextSibling)
                {
                    dict[key.InnerText] = parse(key.NextSibling);
                }
                return dict;
        }
    }
}
