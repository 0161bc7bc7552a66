using System.Globalization;
using UnityEngine;

/// <summary>
/// One card of the super shop: an icon for its kind ("UiSuperShopDollars", "UiSuperShopHealth",
/// "UiSuperShopTapjoy"), the count of coins or lives and the price in dollars.
/// </summary>
public class SuperShopView : MonoBehaviour
{
    public void setView(SuperShopGood good)
    {
        tk2dSprite icon = transform.FindChild("Icon").GetComponent<tk2dSprite>();
        icon.spriteId = icon.GetSpriteIdByName("UiSuperShop" + good.type.ToString().Substring(1));

        tk2dTextMesh countText = transform.FindChild("CountText").GetComponent<tk2dTextMesh>();
        countText.text = good.count.ToString();
        countText.Commit();

        tk2dTextMesh priceText = transform.FindChild("PriceText").GetComponent<tk2dTextMesh>();
        priceText.text = "$" + good.price.ToString("0.00", CultureInfo.InvariantCulture);
        priceText.Commit();
    }
}
