using UnityEngine;

/// <summary>
/// One shelf of the bonus shop: the good's icon, name and price, and a buy button (child
/// "BuyButton" with a "PriceText" child) that is green when the player can pay and red when not.
/// </summary>
public class ShelfView : MonoBehaviour
{
    /// <summary>
    /// Set right after the shelf is made, before Start fills it in.
    /// </summary>
    public BaseGood good;

    private tk2dSprite _buttonIcon;

    /// <summary>
    /// The goods' names in the strings file, by BonusType, eGlobalHp to eChainsaw.
    /// </summary>
    private static readonly string[] nameKeys =
    {
        "KEY_ExtraLife", "KEY_BodyArmor", "KEY_MedKit", "KEY_Helmet", "KEY_GasMask", "KEY_Nippers",
        "KEY_SwampBoots", "KEY_Grenade", "KEY_Stinger", "KEY_Dynamite", "KEY_Chainsaw"
    };

    void Start()
    {
        BonusType type = ((BonusGood)good).type;

        tk2dSprite icon = transform.FindChild("Icon").GetComponent<tk2dSprite>();
        icon.spriteId = icon.GetSpriteIdByName(InventoryBuilder.instance.getSpriteName(type));

        tk2dTextMesh nameText = transform.FindChild("NameText").GetComponent<tk2dTextMesh>();
        nameText.text = Localizator.node[nameKeys[(int)type]].Value.ToUpper();
        nameText.Commit();

        Transform button = transform.FindChild("BuyButton");
        tk2dTextMesh priceText = button.FindChild("PriceText").GetComponent<tk2dTextMesh>();
        priceText.text = good.price.ToString();
        priceText.Commit();

        _buttonIcon = button.GetComponent<tk2dSprite>();
        button.GetComponent<tk2dButton>().ButtonPressedEvent += (tk2dButton a) => buy(type);

        // Unsubscribed in OnDestroy.
        PlayerInfo.instance.coinEvent += updateButton;
        updateButton();
    }

    /// <summary>
    /// An extra life goes to the campaign lives; other bonuses to the saved inventory, which refuses
    /// a full stack or a tenth kind (the overlimit pop-ups). Nothing is paid for a refused bonus.
    /// </summary>
    private void buy(BonusType type)
    {
        if (PlayerInfo.instance.coin < good.price)
        {
            ConnectReport.ShowNoMoney(Localizator.node["KEY_Bomj"].Value);
            return;
        }

        if (type == BonusType.eGlobalHp)
        {
            PlayerInfo.instance.globalHp++;
        }
        else if (!PlayerInfo.instance.AddBonus(type))
        {
            MenuController.Instance.ShowOverlimitPopup();
            return;
        }

        PlayerInfo.instance.coin -= good.price;
        PlayerInfo.instance.Save();
        Analytics.SendGoodAnalytics(good.name);
        MenuController.Instance.ShowSuccessfullBuyPopup();
    }

    private void updateButton()
    {
        _buttonIcon.spriteId = _buttonIcon.GetSpriteIdByName(PlayerInfo.instance.coin >= good.price ? "UiShopGreen" : "UiShopRed");
    }

    void OnDestroy()
    {
        PlayerInfo.instance.coinEvent -= updateButton;
    }
}
