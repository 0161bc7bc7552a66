using UnityEngine;

/// <summary>
/// The shop screen's two pages, the bonus shelves and the skins, with a tab button for each; the
/// tab of the page shown is off.
/// </summary>
public class ShopController : MonoBehaviour
{
    [SerializeField]
    private GameObject bonusShop;
    [SerializeField]
    private GameObject skinShop;
    [SerializeField]
    private tk2dButton bonusTab;
    [SerializeField]
    private tk2dButton skinTab;

    public static ShopController Instance { get; private set; }

    public bool IsSkinShop { get; private set; }

    private void Awake()
    {
        Instance = this;

        bonusTab.ButtonPressedEvent += (tk2dButton a) => OpenBonusShop();
        skinTab.ButtonPressedEvent += (tk2dButton a) => OpenSkinShop();
    }

    /// <summary>
    /// A skin previewed on the skins page is taken back when leaving it.
    /// </summary>
    public void OpenBonusShop()
    {
        if (IsSkinShop)
        {
            PlayerInfo.instance.ReturnRealSkin();
        }
        showPage(false);
    }

    public void OpenSkinShop()
    {
        showPage(true);
    }

    private void showPage(bool isSkinShop)
    {
        IsSkinShop = isSkinShop;
        bonusShop.SetActive(!isSkinShop);
        skinShop.SetActive(isSkinShop);
        bonusTab.enabled = isSkinShop;
        skinTab.enabled = !isSkinShop;
    }
}
