using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Menu-wide UI switches: locking the buttons under a pop-up, and the super shop opened from the
/// menu.
/// </summary>
public class UiMenuController
{
    /// <summary>
    /// The buttons that buttonsEnable(false) turned off, so buttonsEnable(true) turns back on only
    /// those and leaves buttons that were off before (an active tab, a loading config) off.
    /// </summary>
    private List<tk2dButton> _disabledButtons = new List<tk2dButton>();

    private static UiMenuController _instance = new UiMenuController();
    public static UiMenuController instance
    {
        get
        {
            return _instance;
        }
    }

    private UiMenuController()
    {
    }

    /// <summary>
    /// True while the bonus pop-up is shown in the menu: the pop-up then handles the super shop
    /// closing itself.
    /// </summary>
    public bool IsBonus { get; set; }

    /// <summary>
    /// Off: every button on screen, so callers show their pop-up first and then turn its own close
    /// button back on. Buttons of hidden objects are left as they are.
    /// </summary>
    public void buttonsEnable(bool enable)
    {
        if (enable)
        {
            foreach (tk2dButton button in _disabledButtons)
            {
                if (button)
                {
                    button.enabled = true;
                }
            }
            _disabledButtons.Clear();
        }
        else
        {
            foreach (tk2dButton button in Object.FindObjectsOfType(typeof(tk2dButton)))
            {
                if (button.enabled)
                {
                    button.enabled = false;
                    _disabledButtons.Add(button);
                }
            }
        }
    }

    /// <summary>
    /// The menu buttons are locked before the shop is shown, so the shop's own buttons stay on. The
    /// scene's close button sends CloseSuperShop to MenuController, which raises OnSuperShopClosed.
    /// </summary>
    public void openSuperShop()
    {
        buttonsEnable(false);
        UIManager.Instance.ShowSuperShop();
        MenuController.Instance.OnSuperShopClosed -= OnSuperShopClosed;
        MenuController.Instance.OnSuperShopClosed += OnSuperShopClosed;
    }

    /// <summary>
    /// Ignored while the no-connection report is over the shop, as UIManager keeps the shop shown
    /// then.
    /// </summary>
    private void OnSuperShopClosed()
    {
        if (ConnectReport.isOpened)
        {
            return;
        }
        MenuController.Instance.OnSuperShopClosed -= OnSuperShopClosed;
        if (!IsBonus)
        {
            UIManager.Instance.HideSuperShop();
        }
        buttonsEnable(true);
    }
}
