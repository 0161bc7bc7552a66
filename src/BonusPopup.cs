/*
 * Shows a purchase popup for one bonus in either the menu or the game scene and carries out the
 * purchase. Show or ShowFromMenuScene go through SetupPopup, which fills the shared PopupView and
 * subscribes the button handlers to MenuController in the menu or UiController in the game. Hide
 * removes them from the source that _isMenuScene selects. A white-button press deducts coins,
 * records analytics and applies the bonus by its type name; the red button leads to the super
 * shop.
 */
using UnityEngine;

public class BonusPopup : MonoBehaviour
{
    private tk2dTextMesh _dTextMesh;
    public tk2dButton CloseButton;
    /// <summary>
    /// The white-button price reads this value from the popup UIManager holds, not from this
    /// instance.
    /// </summary>
    public int PriceMultiplier;

    private bool _isHidden = false;
    private BaseGood _good;
    private BaseBonus _bonus;

    public bool _isMenuScene = false;

	void Start () 
	{
	
	}
	
	void Update ()
	{
	

	}

    public void Show(BaseBonus bonus)
    {
        this._isHidden = false;
        this.gameObject.SetActive(true);

        SetupPopup(bonus, false);

        UIManager.Instance.PopupView.gameObject.SetActive(true);
    }

    public void ShowFromMenuScene(BaseBonus bonus)
    {
        this._isHidden = false;
        this.gameObject.SetActive(true);

        SetupPopup(bonus, true);

        UIManager.Instance.PopupView.gameObject.SetActive(true);
    }

    /// <summary>
    /// Each call adds the handlers again, so it must be paired with Hide; a second call before Hide
    /// makes each press run its handler twice.
    /// </summary>
    public void SetupPopup(BaseBonus bonus, bool isMenuScene)
    {
        _bonus = bonus;
        _isMenuScene = isMenuScene;

        UIManager.Instance.PopupView.fillPopup(bonus.GetType());
        UIManager.Instance.PopupView.ShowBuyButton();

        if (_isMenuScene)
        {
            UiMenuController.instance.IsBonus = true;

            MenuController.Instance.OnPopupClosed += CloseButtonPressed;
            MenuController.Instance.OnRedBuyButtonPressed += PopupViewOnOnRedBuyButtonPressed;
            MenuController.Instance.OnWhiteBuyButonPressed += PopupViewOnOnWhiteBuyButonPressed;

            MenuController.Instance.OnSuperShopClosed += OnSuperShopClosed;
        }
        else
        {
            UiController.Instance.OnPopupClosed += CloseButtonPressed;
            UiController.Instance.OnRedBuyButtonPressed += PopupViewOnOnRedBuyButtonPressed;
            UiController.Instance.OnWhiteBuyButonPressed += PopupViewOnOnWhiteBuyButonPressed;
        }

        _good = UIManager.Instance.PopupView.Good;
    }

    public void Hide()
    {
Debug.Log("OLOLOLO");
        // _isMenuScene must still hold the value SetupPopup gave it, or the handlers are removed
        // from the wrong controller and stay attached.
        if (_isMenuScene)
        {
            MenuController.Instance.OnPopupClosed -= CloseButtonPressed;
            MenuController.Instance.OnRedBuyButtonPressed -= PopupViewOnOnRedBuyButtonPressed;
            MenuController.Instance.OnWhiteBuyButonPressed -= PopupViewOnOnWhiteBuyButonPressed;

            MenuController.Instance.OnSuperShopClosed -= OnSuperShopClosed;
        }
        else
        {
            UiController.Instance.OnPopupClosed -= CloseButtonPressed;
            UiController.Instance.OnRedBuyButtonPressed -= PopupViewOnOnRedBuyButtonPressed;
            UiController.Instance.OnWhiteBuyButonPressed -= PopupViewOnOnWhiteBuyButonPressed;
        }

        _isHidden = true;
        this.gameObject.SetActive(false);
    }

    private void CloseButtonPressed()
    {
        Debug.Log("POPUP_CLOSED - BONUSPOPUP");

        if (!_isMenuScene)
        {
            GameFacade.instance.model.PauseGame(false);            
        }
        else
        {
            UiMenuController.instance.IsBonus = false;
        }

        Hide();
    }

    private void PopupViewOnOnWhiteBuyButonPressed()
    {
        Debug.Log("WhiteButtonPressed");

        CheckAnalytics();

        {
            // Example: price 10 with PriceMultiplier 3 deducts 30 coins; the good named "Extra
            // life" is charged its base price, 10.
            int multiplier = UIManager.Instance.BonusPopup.PriceMultiplier;
            if (_good.name == "Extra life") // HACK checking name here
            {
                multiplier = 1;
            }

            var goodPrice = (int)(_good.price * multiplier);
            PlayerInfo.instance.coin -= goodPrice;
            PlayerInfo.instance.Save();
        }

        // Dispatch uses the runtime type name, so renaming a bonus class or putting it in a
        // namespace stops it matching and sends it to the default branch.
        switch (_bonus.GetType().ToString())
        {
            case "CampaignFailedGlobalHpBonus":
            case "GlobalHpBonus":
            {
                PlayerInfo.instance.globalHp++;
                PlayerInfo.instance.Save();

                if (MenuController.Instance)
                {
                    MenuController.Instance.ContinueCampaign();
                }

                break;
            }

            case "PuzzleModeBonus":
            {
                PlayerInfo.instance.IsOpenPuzzle = true;
                PlayerInfo.instance.Save();
            }
                break;

            case "RandomModeBonus":
            {
                PlayerInfo.instance.IsOpenRandom = true;
                PlayerInfo.instance.Save();
            }
                break;

            case "SurvivalModeBonus":
            {
                PlayerInfo.instance.IsOpenSurvival = true;
                PlayerInfo.instance.Save();
            }
                break;

            // Any other bonus is handed straight to the player through the game scene's player
            // controller.
            default:
                GameFacade.instance.playerController.pickUpBonusWithoutPopup(_bonus.GetType());
                break;
        }

        // The popup is closed through the same controller whose events SetupPopup subscribed to.
        if (_isMenuScene)
        {
            MenuController.Instance.ClosePopup();
        }
        else
        {
            UiController.Instance.ClosePopup();
        }
    }

    private void PopupViewOnOnRedBuyButtonPressed()
    {
        // Cleared only when IsWithoutMoney is set and no UiController exists, so the menu shows
        // its message instead of the super shop.
        bool canOpenShop = true;

        Debug.Log("RedButtonPressed");
        if (GameConstants.IsWithoutMoney)
        {
            if (UiController.Instance != null)
            {
                UiController.Instance.ClosePopup();
                TutorialPopup.instance.showPopup(TutorialType.eBomj);
            }
            else
            {
                MenuController.Instance.ClosePopup();
                ConnectReport.Show(Localizator.node["KEY_Bomj"].Value);
                canOpenShop = false;
            }
        }

        if (_isMenuScene)
        {
            Debug.Log("MENU_SHOP");
            if (canOpenShop)
            {
                UiMenuController.instance.openSuperShop();
            }
        }
        else
        {
            // In the game scene the super shop opens even after the tutorial above, since
            // canOpenShop is checked only in the menu branch.
            Debug.Log("UI_SHOP");
            UIManager.Instance.ShowSuperShop();
        }
    }

    /// <summary>
    /// Subscribed only from the menu scene. Hide removes the handlers before ShowFromMenuScene adds
    /// them back, so they are not doubled; the popup reopens with a puzzle-mode bonus whatever
    /// bonus it showed before.
    /// </summary>
    private void OnSuperShopClosed()
    {
        Debug.Log("OLOLOLO");
        Hide();

        if (!_isMenuScene)
        {
            GameFacade.instance.model.PauseGame(false);  
        }
        else
        {
            ShowFromMenuScene(new PuzzleModeBonus());
        }

        UIManager.Instance.HideSuperShop();
    }

    /// <summary>
    /// Runs for white-button purchases only; it bumps the per-level counter for the bonus, matched
    /// by type name, and ignores any other type.
    /// </summary>
    void CheckAnalytics()
    {
        if (_bonus.GetType().ToString() == "GrenadeBonus")
        {
            Analytics.NuberOfGrenadesBoughtOnLevel++;
        }

        if (_bonus.GetType().ToString() == "MaskBonus")
        {
            Analytics.NuberOfGasMasksBoughtOnLevel++;
        }

        if (_bonus.GetType().ToString() == "NipperBonus")
        {
            Analytics.NuberOfNippersBoughtOnLevel++;
        }

        if (_bonus.GetType().ToString() == "SwampBootBonus")
        {
            Analytics.NuberOfSwampBootsBoughtOnLevel++;
        }

        if (_bonus.GetType().ToString() == "ChainsawBonus")
        {
            Analytics.NumberOfChainsawsBoughtOnLevel++;
        }

        if (_bonus.GetType().ToString() == "KeyBonus")
        {
            Analytics.NumberOfKeysBoughtOnLevel++;
        }
    }

}
