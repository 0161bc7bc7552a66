using UnityEngine;

/// <summary>
/// Buys one super shop good through the store when its card is tapped. The wait overlay covers the
/// shop until the store answers; only a paid answer grants the good (PlayerInfo.AddBonus, which
/// also takes the overlay away).
/// </summary>
public class SuperShopController : MonoBehaviour
{
    /// <summary>
    /// The super shop is seen through the camera of this name in both scenes.
    /// </summary>
    private const string ShopCameraName = "UICamera";

    public static bool isWaitingForPurchase;

    private string _productId;

    /// <summary>
    /// The product ids are listed in the same order as the goods. The card is tapped through its
    /// button, added when the card has none.
    /// </summary>
    public void setGood(SuperShopGood good)
    {
        _productId = PlayerInfo.instance.getProducts()[PlayerInfo.instance.getSuperShopGoods().IndexOf(good)];

        GetComponent<tk2dButton>().ButtonPressedEvent += (tk2dButton a) => purchase();
    }

    /// <summary>
    /// One purchase at a time. In the menu a missing connection is reported over the shop instead.
    /// </summary>
    private void purchase()
    {
        if (isWaitingForPurchase)
        {
            return;
        }
        if (MenuController.Instance && !ConnectReport.HasConnection())
        {
            ConnectReport.Show(Localizator.node["KEY_NoConnect"].Value);
            return;
        }

        isWaitingForPurchase = true;
        UiBuilder.instance.OnWaitBack(ShopCameraName);
        InAppStore.Purchase(_productId, onAnswer);
    }

    private void onAnswer(string productId, bool paid)
    {
        isWaitingForPurchase = false;
        if (!paid || !PlayerInfo.instance.AddBonus(productId))
        {
            UiBuilder.instance.OffWaitBack();
        }
    }
}
