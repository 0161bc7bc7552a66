/*
 * Fills a reusable popup with the icon, title and description of a bonus, then chooses which buy
 * button to show. fillPopup or fillSpecialPopup sets the content and hides both buy buttons.
 * ShowBuyButton then prices the Good stored by fillPopup and turns on one button, depending on
 * whether the player's coins cover the price. fillPopup also raises the popup flag and cascade
 * counter on whichever of UiController or MenuController exists.
 */
using System;
using UnityEngine;

public class PopupView : MonoBehaviour
{
	
    [SerializeField]
    private tk2dSprite bonusIcon;
    [SerializeField]
    private tk2dSprite bonusInfoIcon;
    [SerializeField]
    private tk2dSprite arrowIcon;
    [SerializeField]
    private tk2dTextMesh popupNameText;
    [SerializeField]
    private tk2dTextMesh popupInfoText;
    public tk2dButton RedBuyButton;
    public tk2dButton WhiteBuyButton;
    public tk2dTextMesh RedPriceText;
    public tk2dTextMesh WhitePriceText;
    /// <summary>
    /// Only fillPopup assigns this, and it does so in every matched branch except CoinBonus.
    /// fillSpecialPopup, CoinBonus or an unmatched type therefore leave the previous value in
    /// place. ShowBuyButton needs it non-null.
    /// </summary>
    public BaseGood Good { get; private set; }

    #region fill Content
    /// <summary>
    /// The info icon and arrow must be re-enabled here because the one-name overload disables them
    /// and the same popup is reused between calls.
    /// </summary>
    private void setIcons(string bonusName, string bonusInfoName)
    {
        bonusInfoIcon.renderer.enabled = true;
        arrowIcon.renderer.enabled = true;

        bonusIcon.spriteId = bonusIcon.GetSpriteIdByName (bonusName);
        bonusInfoIcon.spriteId = bonusInfoIcon.GetSpriteIdByName (bonusInfoName);
    }

    /// <summary>
    /// This form is for bonuses with no info picture: only the main icon changes, and the info icon
    /// and arrow are hidden.
    /// </summary>
    private void setIcons(string bonusName)
    {
        bonusIcon.spriteId = bonusIcon.GetSpriteIdByName(bonusName);
        bonusInfoIcon.renderer.enabled = false;
        arrowIcon.renderer.enabled = false;
    }

    private void setText(string bonusName, string bonusInfo)
    {
        // The title is upper-cased with the current culture. Commit applies a changed text to a
        // tk2d text mesh, so each assignment is followed by one.
        popupNameText.text = bonusName.ToUpper();
        popupNameText.Commit();

        popupInfoText.text = bonusInfo;
        popupInfoText.Commit();
    }

    public void fillPopup(Type type)
    {
        // UiController takes priority. MenuController is used only when UiController.Instance is
        // null, and it is then dereferenced without a check.
        if (UiController.Instance != null)
        {
            UiController.Instance.isPopup = true;
            UiController.Instance.cascade++;
        }
        else
        {
            MenuController.Instance.isPopup = true;
            MenuController.Instance.cascade++;
        }

        Debug.Log("SHOW_POPUP");
        // Cases compare against Type.ToString(), which returns the namespace-qualified name, so a
        // bonus class declared inside a namespace matches no case. An unmatched type changes no
        // icon, text or Good, but the popup flag, the cascade increment and the button hiding
        // still happen.
        switch (type.ToString())
        {
            // Each case pairs a main sprite, an info sprite, a title key and a description key
            // from Localizator.node, and stores the BonusGood that ShowBuyButton will price.
            case "ChainsawBonus":
                {
                    setIcons("bonusChainsaw", "popupChainsaw");
                    setText(Localizator.node["KEY_Chainsaw"].Value, Localizator.node["KEY_UseChainsaw"].Value);

                    Good = new BonusGood(BonusType.eChainsaw);
                    break;
                }
            case "GrenadeBonus":
                {
                    setIcons("bonusGrenade", "popupGrenade");
                    setText(Localizator.node["KEY_Grenade"].Value, Localizator.node["KEY_UseGrenade"].Value);

                    Good = new BonusGood(BonusType.eGrenade);
                    break;
                }
            case "BulletproofBonus":
                {
                    setIcons("bonusArmor", "popupArmor");
                    setText(Localizator.node["KEY_BodyArmor"].Value, Localizator.node["KEY_UseBodyArmor"].Value);

                    Good = new BonusGood(BonusType.eArmor);
                    break;
                }
            case "HealthBonus":
                {
                    setIcons("bonusHeal", "popupHeal");
                    setText(Localizator.node["KEY_MedKit"].Value, Localizator.node["KEY_UseMedKit"].Value);

                    Good = new BonusGood(BonusType.eHealth);
                    break;
                }
            case "HelmetBonus":
                {
                    setIcons("bonusHelmet", "popupHelmet");
                    setText(Localizator.node["KEY_Helmet"].Value, Localizator.node["KEY_UseHelmet"].Value);

                    Good = new BonusGood(BonusType.eHelmet);
                    break;
                }
            case "MaskBonus":
                {
                    setIcons("bonusMask","popupPoison");
                    setText(Localizator.node["KEY_GasMask"].Value, Localizator.node["KEY_UseGasMask"].Value);

                    Good = new BonusGood(BonusType.eMask);
                    break;
                }
            case "NipperBonus":
                {
                    setIcons("bonusNipper", "popupWire");
                    setText(Localizator.node["KEY_Nippers"].Value, Localizator.node["KEY_UseNippers"].Value);

                    Good = new BonusGood(BonusType.eNipper);
                    break;
                }
            case "SwampBootBonus":
                {
                    setIcons("bonusSwampBoot", "popupSwamp");
                    setText(Localizator.node["KEY_SwampBoots"].Value, Localizator.node["KEY_UseSwampBoots"].Value);

                    Good = new BonusGood(BonusType.eBoot);
                    break;
                }
            case "StingerBonus":
                {
                    setIcons("bonusStinger", "popupStinger");
                    setText(Localizator.node["KEY_Stinger"].Value, Localizator.node["KEY_UseStinger"].Value);

                    Good = new BonusGood(BonusType.eStinger);
                    break;
                }
            case "BlendeBonus":
                {
                    setIcons("bonusBlende", "popupBlende");
                    setText(Localizator.node["KEY_Dynamite"].Value, Localizator.node["KEY_UseDynamite"].Value);

                    Good = new BonusGood(BonusType.eBlende);
                    break;
                }
            case "KeyBonus":
                {
                    setIcons("bonusKey", "popupKey");
                    setText(Localizator.node["KEY_Key"].Value, Localizator.node["KEY_UseKey"].Value);

                    Good = new BonusGood(BonusType.eKey);
                    break;
                }
            case "CoinBonus":
                {
                    setIcons("UiInfoMoneyIcon", "popupMoney");
                    setText(Localizator.node["KEY_CoinBonus"].Value, Localizator.node["KEY_UseCoinBonus"].Value);
                    break;
                }
            case "GlobalHpBonus":
                {
                    // Extra life uses the one-name overload, so its info icon and arrow are
                    // hidden.
                    setIcons("UiInfoHpIcon");
                    setText(Localizator.node["KEY_ExtraLife"].Value, Localizator.node["KEY_UseExtraLife"].Value);

                    Good = new BonusGood(BonusType.eGlobalHp);
                    break;
                }
            case "CampaignFailedGlobalHpBonus":
                {
                    setIcons("UiInfoHpIcon");
                    setText(Localizator.node["KEY_CampaignFailed"].Value, Localizator.node["KEY_UseCampaignFailed"].Value);

                    Good = new BonusGood(BonusType.eGlobalHp);
                    break;
                }
            case "PuzzleModeBonus":
                {
                    setIcons("UiInfoMoneyIcon", "popupKey");
                    setText(Localizator.node["KEY_OpensPuzzle"].Value, Localizator.node["KEY_UseOpensPuzzle"].Value);

                    Good = new BonusGood(BonusType.ePuzzleMode);
                    break;
                }
            case "SurvivalModeBonus":
                {
                    setIcons("UiInfoMoneyIcon", "popupKey");
                    setText(Localizator.node["KEY_SURVIVALMODE"].Value, Localizator.node["KEY_UseSURVIVALMODE"].Value);

                    Good = new BonusGood(BonusType.eSurvivalMode);
                    break;
                }
            case "RandomModeBonus":
                {
                    setIcons("UiInfoMoneyIcon", "popupKey");
                    setText(Localizator.node["KEY_RandomMode"].Value, Localizator.node["KEY_UseRandomMode"].Value);

                    Good = new BonusGood(BonusType.eRandomMode);
                    break;
                }
			case "Bomj":
			{
				setIcons("UiInfoMoneyIcon", "popupKey");
				setText(string.Empty, Localizator.node["KEY_UseBomj"].Value);

				Good = new BonusGood(BonusType.eRandomMode);
				break;
			}
        }

        // Both buttons end hidden after filling, and ShowBuyButton only activates one of them, so
        // at most one is visible afterwards. The null checks let a fill run without assigned
        // buttons; ShowBuyButton has no such checks.
        if (RedBuyButton != null)
        {
            RedBuyButton.gameObject.SetActive(false);
        }

        if (WhiteBuyButton != null)
        {
            WhiteBuyButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Selects one of the special offers 0 to 3. Any other value changes no content but still hides
    /// the buttons. Unlike fillPopup, it neither sets Good nor touches the popup flag or the
    /// cascade count.
    /// </summary>
    public void fillSpecialPopup(int type)
    {
        switch (type)
        {
            #region Case 0 - 5X money
            case 0:
                {
                    setIcons("UiInfoMoneyIcon");
                    setText(Localizator.node["KEY_5XMoney"].Value, Localizator.node["KEY_Use5XMoney"].Value);
                    break;
                }
            #endregion

            #region Case 1 - IAP Popup
            case 1:
                {
                    setIcons("bonusHeal", "popupHeal");
                    setText(Localizator.node["KEY_2XMedikit"].Value, Localizator.node["KEY_Use2XMedikit"].Value);
                    break;
                }
            #endregion

            #region Case 2 - IAP Popup
            case 2:
                {
                    setIcons("UiInfoHpIcon");
                    setText(Localizator.node["KEY_LefeExtra"].Value, Localizator.node["KEY_UseLifeExtra"].Value);
                    break;
                }
            #endregion

            #region Case 3 - IAP Popup
            case 3:
                {
                    setIcons("bonusBlende", "popupBlende");
                    setText(Localizator.node["KEY_3XDynamit"].Value, Localizator.node["KEY_Use3XDynamit"].Value);
                    break;
                }
            #endregion
        }

        if (RedBuyButton != null)
        {
            RedBuyButton.gameObject.SetActive(false);
        }

        if (WhiteBuyButton != null)
        {
            WhiteBuyButton.gameObject.SetActive(false);
        }
    }
    #endregion

    #region BUY
    public void ShowBuyButton()
    {
        // The multiplier is read from the BonusPopup each time this runs, so it reflects the
        // current setting rather than the one in force at fill time.
        int priceMultplier = UIManager.Instance.BonusPopup.PriceMultiplier;

        // An item named exactly "Extra life" ignores the multiplier and costs its base price. The
        // match is case-sensitive and uses the name, not the bonus type.
        if (Good.name == "Extra life")
        {
            priceMultplier = 1;
        }

        // For example, a price of 50 and a multiplier of 3 give 150. With 120 coins the red button
        // shows 150; with 150 or more the white one does.
        int price = Good.price * priceMultplier;

    	// The comparison is >=, so a balance exactly equal to the price counts as affordable.
    	if (PlayerInfo.instance.coin >= price)
    	{
			WhiteBuyButton.gameObject.SetActive(true);
    		WhitePriceText.text = price.ToString();
    		WhitePriceText.Commit();
    	}
    	else
    	{
			RedBuyButton.gameObject.SetActive(true);
    		RedPriceText.text = price.ToString();
    		RedPriceText.Commit();
        }
    }
    #endregion
}
