using UnityEngine;

public static class MathUtil
{
    /// <summary>
    /// True with the given chance in percent: 0 or less never, 100 or more always.
    /// </summary>
    public static bool probability(int percent)
    {
        return Random.Range(0, 100) < percent;
    }
}
