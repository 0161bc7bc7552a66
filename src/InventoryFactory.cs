using System;
using System.Collections.Generic;

/// <summary>
/// Chooses the bonus a bonus cell holds from a level option's weighted types.
/// </summary>
public class InventoryFactory
{
    private static InventoryFactory _instance = new InventoryFactory();
    public static InventoryFactory instance
    {
        get
        {
            return _instance;
        }
    }

    private InventoryFactory()
    {
    }

    /// <summary>
    /// Each entry is picked with its probability over the sum of all probabilities: weights 0.6
    /// and 0.2 give the first three times in four.
    /// </summary>
    public Type getRandomBonus(List<BonusSubOptionInfo> options)
    {
        float total = 0;
        foreach (BonusSubOptionInfo option in options)
        {
            total += option.probability;
        }

        float value = UnityEngine.Random.Range(0f, total);
        foreach (BonusSubOptionInfo option in options)
        {
            value -= option.probability;
            if (value < 0)
            {
                return option.type;
            }
        }
        return options[options.Count - 1].type;
    }
}
