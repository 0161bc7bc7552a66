/// <summary>
/// The good for a BonusType, with its English name and its price in coins. "Extra life" is matched
/// by name in BonusPopup and PopupView.
/// </summary>
public class BonusGood : BaseGood
{
    /// <summary>
    /// A type with no case here leaves name null and price 0. The three game modes cost 50 coins
    /// each, and an extra life costs 15.
    /// </summary>
    public BonusGood(BonusType type)
    {
        this.type = type;
        switch (type)
        {
            case BonusType.eGlobalHp:     name = "Extra life";    price = 15; break;
            case BonusType.eArmor:        name = "Body armor";    price = 10; break;
            case BonusType.eHealth:       name = "Medkit";        price = 5;  break;
            case BonusType.eHelmet:       name = "Helmet";        price = 5;  break;
            case BonusType.eMask:         name = "Gas mask";      price = 5;  break;
            case BonusType.eNipper:       name = "Nippers";       price = 5;  break;
            case BonusType.eBoot:         name = "Swamp boots";   price = 5;  break;
            case BonusType.eGrenade:      name = "Grenade";       price = 5;  break;
            case BonusType.eStinger:      name = "Stinger";       price = 10; break;
            case BonusType.eBlende:       name = "Dynamite";      price = 5;  break;
            case BonusType.eChainsaw:     name = "Chainsaw";      price = 5;  break;
            case BonusType.eKey:          name = "Key";           price = 5;  break;
            case BonusType.ePuzzleMode:   name = "Puzzle mode";   price = 50; break;
            case BonusType.eSurvivalMode: name = "Survival mode"; price = 50; break;
            case BonusType.eRandomMode:   name = "Random mode";   price = 50; break;
        }
    }

    /// <summary>
    /// The type is set only in the constructor, so it cannot change after the good is made.
    /// </summary>
    public BonusType type { get; private set; }
}
