// The Menu scene: the main menu and its screens (lobby, campaign map, options, shops, skins,
// achievements, leaderboard), the pop-ups, and the PlayHaven controller kept across loads.
using System.Reflection;
using SyroLio.UI.Controls;
using UnityEngine;

public static partial class Scenes {
	public static void BuildMenu() {
		Camera main = Cam("Main Camera", new Vector3(0, 20, 0), 1);
		main.tag = "MainCamera";
		Camera ui = Cam("UICamera", new Vector3(0, 100, 0), 1);

		// Kept across scene loads: one for the whole run, so a reload of the menu adds no second one.
		if (PlayHavenController.Instance == null) {
			GameObject playHaven = Obj("PlayHavenController", Vector3.zero);
			playHaven.AddComponent<PlayHavenController>();
			Object.DontDestroyOnLoad(playHaven);
		}

		// Before the menu: MenuController's Start may show the bonus pop-up, which UIManager's Start makes reachable.
		UIManager manager = Obj("UIManager", Vector3.zero).AddComponent<UIManager>();
		manager.BonusPopup = Hidden("BonusPopup").AddComponent<BonusPopup>();
		manager.BonusPopup.PriceMultiplier = 1;
		manager.PopupView = Obj("PopupView", Vector3.zero, manager.BonusPopup.transform).AddComponent<PopupView>();
		Layout(manager.PopupView, manager.PopupView.transform, "bonusIcon", "bonusInfoIcon", "arrowIcon", "popupNameText", "popupInfoText",
			"RedBuyButton RedPriceText", "WhiteBuyButton WhitePriceText");
		manager.SuperShopBG = Hidden("SuperShopBG");
		SuperShopSwipe superShop = Swipe<SuperShopSwipe>("SuperShopSwipe", typeof(SuperShopScroll), "minX", "maxX");
		Set(superShop, "cam", ui);
		superShop.gameObject.SetActive(false);
		manager.SuperShopScroll = superShop.gameObject;

		MenuController menu = Obj("MenuController", Vector3.zero).AddComponent<MenuController>();
		Set(menu, "mainMenuCam", main);
		Set(menu, "superShopCam", ui);
		Set(menu, "shopCam", Cam("ShopCamera", new Vector3(0, 200, 0), 1));
		Set(menu, "skinCam", Cam("SkinCamera", new Vector3(0, 300, 0), 1));
		Set(menu, "BonusBuyPopup", manager.BonusPopup);
		Set(menu, "bonusPopup", manager.BonusPopup.gameObject);
		Set(menu, "popupView", manager.PopupView);
		// The bonus pop-up's buy buttons and the in-app shop's close send their messages to the menu.
		Join(manager.PopupView.RedBuyButton, menu, "RedBuyButtonPressed");
		Join(manager.PopupView.WhiteBuyButton, menu, "WhiteBuyButtonPressed");
		Button("SuperShopClose", manager.SuperShopBG.transform, menu, "CloseSuperShop");

		GameObject levelMap = Hidden("LevelMap");
		Set(menu, "levelMap", levelMap);
		Set(menu, "levelView", levelMap.AddComponent<LevelsView>());
		for (int i = 1; i <= 30; i++) {
			Sprite("Level" + i, levelMap.transform);
		}
		GameObject inventory = Obj("Inventory", Vector3.zero);
		Set(menu, "inventory", inventory);
		GameObject inventoryView = Obj("InventoryView", Vector3.zero, inventory.transform);
		inventoryView.AddComponent<InventoryView>();
		for (int i = 0; i < 12; i++) {
			GameObject slot = Obj("Slot" + i, Vector3.zero, inventoryView.transform);
			Sprite("Icon", slot.transform);
			Obj("Count", Vector3.zero, slot.transform).AddComponent<tk2dTextMesh>();
		}
		GameObject leaderboardList = Hidden("LeaderboardList");
		Set(leaderboardList.AddComponent<LeaderboardListController>(), "gamecenterList", leaderboardList.AddComponent<MGList>());
		Set(menu, "leaderBoardList", leaderboardList);
		AchievSwipe achievements = Swipe<AchievSwipe>("AchievSwipe", typeof(AchievScroll), "minX", "maxX");
		achievements.gameObject.SetActive(false);
		Set(menu, "achievSlide", achievements.gameObject);

		// The screens, each with its buttons and texts: a line is a screen (a "-" before a name:
		// saved hidden) and what it holds.
		Layout(menu, null,
			"playerMenu campaign options menuShopButton menuInventoryButton nextSkinButton prevSkinButton config quitBtn",
			"-mask", "-info", "-player", "waitBackground",
			"-gameMode campaignMode puzzleMode closeGamemode campaignProgressText _isOpenPuzzle",
			"-puzzle backPuzzle survivalButton randomButton survivalScore randomScore",
			"-optionsWindow optionsBack soundButton musicButton soundIcon musicIcon clearProgress facebookBtn leaderboardBtn"
				+ " moregamesBtn twitterBtn faceBtn VKBtn mailButton gamecenterBtn -gamecenterChecker -facebookChecker helpButton replayComix",
			"levelMap levelBack levelShop levelInventory achievButton mapLeaderboardBtn startGameButton ContinueButton"
				+ " NewCampaignButton startGameButtonText startGameButtonIcon _campaignScoreLabel -pulse",
			"-navigate navigateShop navigateInventory navigateBack navigateShopIcon navigateInventoryIcon",
			"-shop", "-achiev achievClose countText",
			"bonusPopup closePopup",
			"-bonusPopupShop popupViewShop closePopupShop",
			"-leaderBoardWindow leaderBoardCloseButton SurvivalText randomScoresText leaderBoardList",
			"-livePopup closeLivePopup", "-overlimitPopup closeOverlimitPopup", "-overlimitPopup2 closeOverlimitPopup2",
			"-successfullBuyPopup closeSuccessfullBuyPopup", "-helpPopup closeHelpButton closeHelpButton2",
			"-introComix", "-finalComix", "-_puzzleModeOpenedPopup",
			"connectPrefab textMesh", "moneyPrefab moneyTextMesh");
		Button("closePuzzleOpenedPopup", Field<GameObject>(menu, "_puzzleModeOpenedPopup").transform, menu, "ClosePuzzleOpenedPopup");
		Field<Transform>(menu, "connectPrefab").gameObject.AddComponent<tk2dButton>();
		Field<Transform>(menu, "moneyPrefab").gameObject.AddComponent<tk2dButton>();
		Set(menu, "facebookList", Swipe<LeaderboardSwipe>("FacebookList", typeof(LeaderboardScroll), "minY", "maxY"));
		Set(menu, "gamecenterList", Swipe<LeaderboardSwipe>("GamecenterList", null, null, null));

		// The yes/no dialog stays active so that its Awake runs; it hides itself.
		ConfirmationPopupView confirmation = Obj("ConfirmationPopup", Vector3.zero).AddComponent<ConfirmationPopupView>();
		Layout(confirmation, confirmation.transform, "question", "yesButton", "noButton");

		// The shop screen: the bonus shelves and the skins, a tab each.
		Transform shop = Field<GameObject>(menu, "shop").transform;
		ShopController shopController = Obj("ShopController", Vector3.zero).AddComponent<ShopController>();
		Layout(shopController, shop, "bonusTab", "skinTab");
		Example3DObjects shelves = Swipe<Example3DObjects>("BonusShelves", null, null, null);
		shelves.transform.parent = shop;
		shelves.parent = shelves.transform;
		// The shelf prefab, kept out of the scene under a hidden holder.
		GameObject shelf = Obj("Shelf", Vector3.zero, Hidden("Prefabs").transform);
		shelf.AddComponent<ShelfView>();
		Sprite("Icon", shelf.transform);
		Obj("NameText", Vector3.zero, shelf.transform).AddComponent<tk2dTextMesh>();
		Sprite("BuyButton", shelf.transform).AddComponent<tk2dButton>();
		Obj("PriceText", Vector3.zero, shelf.transform.FindChild("BuyButton")).AddComponent<tk2dTextMesh>();
		shelves.shelfPref = shelf;
		Set(shopController, "bonusShop", shelves.gameObject);

		// One card a skin, paged by the skins swipe.
		SkinsSwipeControl skins = Swipe<SkinsSwipeControl>("Skins", null, null, null);
		skins.transform.parent = shop;
		skins.parent = skins.transform;
		Set(shopController, "skinShop", skins.gameObject);
		System.Array types = System.Enum.GetValues(typeof(SkinType));
		skins.obj = new Transform[types.Length];
		for (int i = 0; i < types.Length; i++) {
			string name = "Skin" + types.GetValue(i).ToString().Substring(1);
			GameObject card = Obj(name, Vector3.zero, skins.transform);
			Sprite("Icon", card.transform);
			Obj("NameText", Vector3.zero, card.transform).AddComponent<tk2dTextMesh>();
			GameObject buy = Sprite(name + "Buy", card.transform);
			buy.AddComponent<tk2dButton>();
			Obj("PriceText", Vector3.zero, buy.transform).AddComponent<tk2dTextMesh>();
			SkinView view = card.AddComponent<SkinView>();
			Set(view, "type", types.GetValue(i));
			Set(view, "button", buy.GetComponent<tk2dButton>());
			// Select (or the mark of the skin worn) shows once the skin is owned.
			foreach (string button in new[] { "SelectButton", "SelectedButton" }) {
				GameObject select = Obj(name + button.Replace("Button", ""), Vector3.zero, card.transform);
				select.SetActive(false);
				Set(view, button, select.AddComponent<tk2dButton>());
			}
			Join(Field<tk2dButton>(view, "SelectButton"), view, "OnSelectPressed");
			Button(name + "Preview", card.transform, view, "SkinPreviewHandler");
			skins.obj[i] = card.transform;
		}

		Obj("MoreGames", Vector3.zero).AddComponent<MoreGames>();
		Set(Obj("ShelvesSlider", Vector3.zero, shop).AddComponent<Slider>(), "swiper", shelves);
		Obj("StartGame", Vector3.zero).AddComponent<StartGame>();
	}

	static GameObject Hidden(string name) {
		GameObject go = Obj(name, Vector3.zero);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// A sprite object, drawn by its renderer.
	/// </summary>
	static GameObject Sprite(string name, Transform parent) {
		GameObject go = Obj(name, Vector3.zero, parent);
		go.AddComponent<tk2dSprite>();
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static T Field<T>(object owner, string field) {
		return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
	}

	/// <summary>
	/// The objects of a script's fields, a line each "holder part part ...": the holder under the
	/// parent (or the object the field already has), the parts inside it; each object is named after
	/// its field, given the component of the field's type, and set into the field. A "-" before a
	/// name: saved hidden.
	/// </summary>
	static void Layout(Component owner, Transform parent, params string[] lines) {
		foreach (string line in lines) {
			Transform holder = parent;
			foreach (string word in line.Split(' ')) {
				string name = word.TrimStart('-');
				FieldInfo field = owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				object value = field.GetValue(owner);
				GameObject go = value is Component c ? c.gameObject : value as GameObject;
				if (go == null) {
					go = field.FieldType == typeof(GameObject) || field.FieldType == typeof(Transform) ? Obj(name, Vector3.zero, holder)
						: typeof(tk2dBaseSprite).IsAssignableFrom(field.FieldType) ? Sprite(name, holder) : Obj(name, Vector3.zero, holder);
					value = field.FieldType == typeof(GameObject) ? go : field.FieldType == typeof(Transform) ? go.transform
						: (object)go.GetComponent(field.FieldType) ?? go.AddComponent(field.FieldType);
					field.SetValue(owner, value);
				} else if (holder != parent) {
					go.transform.parent = holder;
				}
				if (word.StartsWith("-")) {
					go.SetActive(false);
				}
				if (holder == parent) {
					holder = go.transform;
				}
			}
		}
	}

	/// <summary>
	/// A swiped list with the corners of its touch area and, when named, its scroll bar running
	/// between two positions.
	/// </summary>
	static T Swipe<T>(string name, System.Type scroll, string min, string max) where T : Component {
		GameObject go = Obj(name, Vector3.zero);
		T swipe = go.AddComponent<T>();
		if (typeof(T).GetField("leftTop", BindingFlags.Instance | BindingFlags.NonPublic) != null) {
			Set(swipe, "leftTop", Obj(name + "LeftTop", new Vector3(-4, 0, 2), go.transform).transform);
			Set(swipe, "rightBot", Obj(name + "RightBot", new Vector3(4, 0, -2), go.transform).transform);
		}
		if (scroll != null) {
			Component c = Obj(scroll.Name, Vector3.zero, go.transform).AddComponent(scroll);
			Set(c, "swiper", swipe);
			Set(c, min, -1f);
			Set(c, max, 1f);
		}
		return swipe;
	}
}
