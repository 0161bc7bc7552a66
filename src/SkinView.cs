/*
 * Drives one skin card in the shop: its name, icon and fixed price of 50, a buy button tinted
 * green or red by affordability, and select buttons once the skin is owned. The buy handler
 * decides by the button's current sprite, so Update must have set that sprite first. Update is
 * reapplied on enable, on every coin change through coinEvent and, as a MonoBehaviour Update,
 * every frame.
 */
using UnityEngine;

public class SkinView : MonoBehaviour
{
    [SerializeField]
    private SkinType type;
    private tk2dSprite icon;
    private tk2dTextMesh text;
    private tk2dTextMesh price;

    private tk2dSprite buttonIcon;
    [SerializeField]
    private tk2dButton button;

    [SerializeField]
    private tk2dButton SelectButton;

    [SerializeField]
    private tk2dButton SelectedButton;

    void Start()
    {
		this.init();
		// Refreshes the button sprite before the press handler is attached, since that handler
		// reads it.
		this.Update();

        switch (type)
        {
            case SkinType.eStandart:
                text.text = Localizator.node["KEY_UsMillitary"].Value;
                icon.spriteId = icon.GetSpriteIdByName("UiSkinArmy");
                break;
            case SkinType.eBint:
                text.text = Localizator.node["KEY_Pharao"].Value;
                icon.spriteId = icon.GetSpriteIdByName("UiSkinBint");
                break;
            case SkinType.eEng:
                text.text = Localizator.node["KEY_Mario"].Value;
                icon.spriteId = icon.GetSpriteIdByName("UiSkinEng");
                break;
            case SkinType.eSwag:
                text.text = Localizator.node["KEY_Jimmy"].Value;
                icon.spriteId = icon.GetSpriteIdByName("UiSkinSwag");
                break;
            case SkinType.eTalib:
                text.text = Localizator.node["KEY_Abdyl"].Value;
                icon.spriteId = icon.GetSpriteIdByName("UiSkinTalib");
                break;
        }
        text.Commit();

        price.text = "50";
        price.Commit();

        button.ButtonPressedEvent += (a) =>
        {
			// A green sprite means Update saw at least 50 coins; otherwise the press opens the
			// super shop instead of buying.
			if (buttonIcon.spriteId == buttonIcon.GetSpriteIdByName("UiShopGreen"))
            {

                PlayerInfo.instance.addSkin(type);
				// Saves right after adding the skin and deducting the price, then reruns Update to
				// redraw the card for the new state.
				PlayerInfo.instance.coin -= 50;
                PlayerInfo.instance.Save();
                Update();

				Analytics.SendGoodAnalytics(type.ToString());

            }
            else
            {
                UiMenuController.instance.openSuperShop();
            }
        };

        // Unsubscribed in OnDestroy so that a destroyed view is not called back.
        PlayerInfo.instance.coinEvent += Update;
    }

	private void init ()
	{
		if (icon == null)
			icon = transform.FindChild("Icon").GetComponent<tk2dSprite>();

		if (buttonIcon == null)
			buttonIcon = button.GetComponent<tk2dSprite>();

		if (text == null)
			text = transform.FindChild("NameText").GetComponent<tk2dTextMesh>();

		if (price == null)
			price = button.transform.FindChild("PriceText").GetComponent<tk2dTextMesh>();

	}

	/// <summary>
	/// OnEnable runs before Start, so init() here makes the references exist before Update touches
	/// them.
	/// </summary>
	private void OnEnable ()
	{
		init();

		Update();
	}

    /// <summary>
    /// Throws if either select button is unassigned in the inspector; otherwise shows Selected for
    /// the skin the player currently uses and Select for the rest.
    /// </summary>
    void SetupBoughtOption()
    {
        if (SelectButton == null)
        {
            throw new System.Exception("SkinView::SelectButton not set");
        }

        if (SelectedButton == null)
        {
            throw new System.Exception("SkinView::SelectedButton not set");
        }
        //if player using current skin
        if (PlayerInfo.instance.OriginalSkin == type)
        {
            ShowSelectedButton();
        }
        else
        {
            ShowSelectButton();
        }
    }

    void ShowSelectButton()
    {
        SelectButton.gameObject.SetActive(true);
        SelectedButton.gameObject.SetActive(false);
    }

    void ShowSelectedButton()
    {
        SelectButton.gameObject.SetActive(false);
        SelectedButton.gameObject.SetActive(true);
    }

    void OnSelectPressed()
    {
        PlayerInfo.instance.ChangeSkin(type);
        SkinController.Instance.UpdateSkins();
    }

    public void Update()
    {

        if (PlayerInfo.instance.containSkin(type))
        {

            button.gameObject.SetActive(false);
            SetupBoughtOption();
            
        }

		// The threshold matches the price of 50; the sprite is still updated for owned skins even
		// though their buy button is hidden.
		if (PlayerInfo.instance.coin >= 50)
        {
            buttonIcon.spriteId = buttonIcon.GetSpriteIdByName("UiShopGreen");
        }
        else
        {

            buttonIcon.spriteId = buttonIcon.GetSpriteIdByName("UiShopRed");
        }
    }

    public void SkinPreviewHandler()
    {
        PlayerInfo.instance.SkinPreview(type);
    }

    void OnDestroy()
    {
        PlayerInfo.instance.coinEvent -= Update;
    }
}
