/*
 * Exposes itself through a static Instance and shows or hides the super shop's background and
 * scroll objects together, recording open state in a static flag.
 */
using UnityEngine;

public class UIManager : MonoBehaviour 
{
    
    /// <summary>
    /// Only ShowSuperShop and HideSuperShop change this flag.
    /// </summary>
    public static bool isShopOpened;
    public static UIManager Instance { get; private set; }

    public BonusPopup BonusPopup;
    public PopupView PopupView;

    public GameObject SuperShopScroll;
    public GameObject SuperShopBG;

    void Start()
    {
        // Instance stays null until Start runs, so earlier callers get null.
        Instance = this;
    }

    public void ShowSuperShop() 
    {
        // With this setting on, the shop never opens.
        if (GameConstants.IsWithoutMoney)
        {
            return;
        }

        Debug.Log("SHOP_OPENED");
        isShopOpened = true;
        SuperShopBG.SetActive(true);
        SuperShopScroll.SetActive(true);
    }

    public void HideSuperShop()
    {
        Debug.Log("SUPER_SHOP_CLOSE_UIMANAGER");

        // While ConnectReport is open, the shop stays open and the flag remains true.
        if (ConnectReport.isOpened)
        {
            return;
        }

        isShopOpened = false;
        SuperShopBG.SetActive(false);
        SuperShopScroll.SetActive(false);
        
    }
}
