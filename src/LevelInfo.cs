using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Configuration of one level, read from a dictionary of the levels file: board size, the path's
/// length and segment limits, the mine cap per 3x3 area, the target time and the object options.
/// </summary>
public class LevelInfo
{
    public int width;
    public int length;
    /// <summary>
    /// Number of path cells Field.initFreePath aims for; equal to length gives a straight path.
    /// </summary>
    public int difficulty;
    public float etalonTime;
    public int markerValue;
    public int segmentVerticalLineValue;
    public int segmentHorizontalLineValue;
    public List<LevelOptionInfo> options = new List<LevelOptionInfo>();

    public LevelInfo(Hashtable info)
    {
        width = (int)info["width"];
        length = (int)info["length"];
        difficulty = (int)info["difficulty"];
        etalonTime = (float)info["etalonTime"];
        markerValue = (int)info["markerValue"];
        segmentVerticalLineValue = (int)info["segmentVerticalLineValue"];
        segmentHorizontalLineValue = (int)info["segmentHorizontalLineValue"];
        foreach (Hashtable optionInfo in (ArrayList)info["options"])
        {
            LevelOptionInfo option;
            switch ((string)optionInfo["name"])
            {
                case "bonus":
                    option = new BonusOptionInfo();
                    break;
                case "gas":
                    option = new CloudOfGasOptionInfo();
                    break;
                case "airplane":
                    option = new AirplaneOptionInfo();
                    break;
                default:
                    option = new LevelOptionInfo();
                    break;
            }
            option.parse(optionInfo);
            options.Add(option);
        }
    }
}
