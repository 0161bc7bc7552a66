using System;
using System.Collections.Generic;

/// <summary>
/// Maps the bonus classes to their saved BonusType and to their icon sprite names.
/// </summary>
public class InventoryBuilder
{
    private static InventoryBuilder _instance = new InventoryBuilder();
    public static InventoryBuilder instance
    {
        get
        {
            return _instance;
        }
    }

    private Dictionary<Type, BonusType> types = new Dictionary<Type, BonusType>
    {
        { typeof(GlobalHpBonus), BonusType.eGlobalHp },
        { typeof(CampaignFailedGlobalHpBonus), BonusType.eGlobalHp },
        { typeof(BulletproofBonus), BonusType.eArmor },
        { typeof(HealthBonus), BonusType.eHealth },
        { typeof(HelmetBonus), BonusType.eHelmet },
        { typeof(MaskBonus), BonusType.eMask },
        { typeof(NipperBonus), BonusType.eNipper },
        { typeof(SwampBootBonus), BonusType.eBoot },
        { typeof(GrenadeBonus), BonusType.eGrenade },
        { typeof(StingerBonus), BonusType.eStinger },
        { typeof(BlendeBonus), BonusType.eBlende },
        { typeof(ChainsawBonus), BonusType.eChainsaw },
        { typeof(KeyBonus), BonusType.eKey },
        { typeof(PuzzleModeBonus), BonusType.ePuzzleMode },
        { typeof(SurvivalModeBonus), BonusType.eSurvivalMode },
        { typeof(RandomModeBonus), BonusType.eRandomMode }
    };

    /// <summary>
    /// The same names as the pop-up icons; a greyed icon adds "BW" to the name.
    /// </summary>
    private Dictionary<Type, string> sprites = new Dictionary<Type, string>
    {
        { typeof(GlobalHpBonus), "UiInfoHpIcon" },
        { typeof(CampaignFailedGlobalHpBonus), "UiInfoHpIcon" },
        { typeof(CoinBonus), "UiInfoMoneyIcon" },
        { typeof(BulletproofBonus), "bonusArmor" },
        { typeof(HealthBonus), "bonusHeal" },
        { typeof(HelmetBonus), "bonusHelmet" },
        { typeof(MaskBonus), "bonusMask" },
        { typeof(NipperBonus), "bonusNipper" },
        { typeof(SwampBootBonus), "bonusSwampBoot" },
        { typeof(GrenadeBonus), "bonusGrenade" },
        { typeof(StingerBonus), "bonusStinger" },
        { typeof(BlendeBonus), "bonusBlende" },
        { typeof(ChainsawBonus), "bonusChainsaw" },
        { typeof(KeyBonus), "bonusKey" },
        { typeof(KnifeBonus), "bonusKnife" }
    };

    private InventoryBuilder()
    {
    }

    /// <summary>
    /// Coins and knives have no saved stock and give eNone.
    /// </summary>
    public BonusType getBonusType(Type bonusType)
    {
        BonusType type;
        if (types.TryGetValue(bonusType, out type))
        {
            return type;
        }
        return BonusType.eNone;
    }

    public string getSpriteName(Type bonusType)
    {
        return sprites[bonusType];
    }

    /// <summary>
    /// The icon of a saved stock: that of the first class saved under the type.
    /// </summary>
    public string getSpriteName(BonusType bonusType)
    {
        foreach (KeyValuePair<Type, BonusType> entry in types)
        {
            if (entry.Value == bonusType)
            {
                return sprites[entry.Key];
            }
        }
        return null;
    }
}
