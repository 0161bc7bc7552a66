/// <summary>
/// Saved stock of one bonus type (PlayerInfo.Bonuses), at most MaxCount items.
/// </summary>
public class GlobalBonus
{
    public const int MaxCount = 10;

    public GlobalBonus()
    {
    }

    /// <summary>
    /// A new stock holds the one item it was made for.
    /// </summary>
    public GlobalBonus(BonusType type)
    {
        this.type = type;
        count = 1;
    }

    public BonusType type { get; set; }
    public int count { get; set; }

    /// <summary>
    /// False when the stock is full and nothing was added.
    /// </summary>
    public bool AddCount()
    {
        if (count >= MaxCount)
        {
            return false;
        }
        count++;
        return true;
    }

    public int GetCount()
    {
        return count;
    }

    public void SubstractBonus()
    {
        count--;
    }
}
