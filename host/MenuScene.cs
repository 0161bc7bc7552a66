// The Menu scene: the main menu and its screens (lobby, campaign map, options, shops, skins,
// achievements, leaderboard), the pop-ups, and the PlayHaven controller kept across loads.
using SyroLio.UI.Controls;
using UnityEngine;

public static partial class Scenes {
	public static void BuildMenu() {
		Camera main = Cam("Main Camera", new Vector3(0, 20, 0), 1);
		main.tag = "MainCamera";

		// Kept across scene loads: one for the whole run, so a reload of the menu adds no second one.
		if (PlayHavenController.Instance == null) {
			GameObject playHaven = Obj("PlayHavenController", Vector3.zero);
			playHaven.AddComponent<PlayHavenController>();
			Object.DontDestroyOnLoad(playHaven);
		}

		GameObject inventory = Obj("Inventory", Vector3.zero);
		Obj("InventoryView", Vector3.zero, inventory.transform).AddComponent<InventoryView>();
		GameObject levelMap = Obj("LevelMap", Vector3.zero);
		MenuController menu = Obj("MenuController", Vector3.zero).AddComponent<MenuController>();
		Set(menu, "inventory", inventory);
		Set(menu, "levelMap", levelMap);
		Set(menu, "levelView", levelMap.AddComponent<LevelsView>());
		Set(menu, "mainMenuCam", main);
		Set(menu, "facebookList", Swipe<LeaderboardSwipe>("FacebookList", typeof(LeaderboardScroll), "minY", "maxY"));
		Set(menu, "gamecenterList", Swipe<LeaderboardSwipe>("GamecenterList", null, null, null));
		GameObject leaderboardList = Obj("LeaderboardList", Vector3.zero);
		leaderboardList.AddComponent<MGList>();
		leaderboardList.AddComponent<LeaderboardListController>();
		Set(menu, "leaderBoardList", leaderboardList);

		UIManager manager = Obj("UIManager", Vector3.zero).AddComponent<UIManager>();
		manager.BonusPopup = Obj("BonusPopup", Vector3.zero).AddComponent<BonusPopup>();
		manager.BonusPopup.PriceMultiplier = 1;
		manager.PopupView = Obj("PopupView", Vector3.zero).AddComponent<PopupView>();
		Set(menu, "BonusBuyPopup", manager.BonusPopup);
		Set(menu, "popupView", manager.PopupView);

		// [own classes, other helpers] UiMenuController, ShopController, SkinController and
		// ConfirmationPopupView go here once written, if they are components.

		Obj("MoreGames", Vector3.zero).AddComponent<MoreGames>();
		Swipe<AchievSwipe>("AchievSwipe", typeof(AchievScroll), "minX", "maxX");
		SuperShopSwipe superShop = Swipe<SuperShopSwipe>("SuperShopSwipe", typeof(SuperShopScroll), "minX", "maxX");
		Set(superShop, "cam", main);
		manager.SuperShopScroll = superShop.gameObject;
		Example3DObjects shelves = Swipe<Example3DObjects>("BonusShelves", null, null, null);
		shelves.parent = shelves.transform;
		Set(Obj("ShelvesSlider", Vector3.zero).AddComponent<Slider>(), "swiper", shelves);

		// One card a skin, paged by the skins swipe.
		SkinsSwipeControl skins = Swipe<SkinsSwipeControl>("Skins", null, null, null);
		skins.parent = skins.transform;
		System.Array types = System.Enum.GetValues(typeof(SkinType));
		skins.obj = new Transform[types.Length];
		for (int i = 0; i < types.Length; i++) {
			string name = "Skin" + types.GetValue(i).ToString().Substring(1);
			GameObject card = Obj(name, Vector3.zero, skins.transform);
			Obj("Icon", Vector3.zero, card.transform).AddComponent<tk2dSprite>();
			Obj("NameText", Vector3.zero, card.transform).AddComponent<tk2dTextMesh>();
			GameObject buy = Obj(name + "Buy", Vector3.zero, card.transform);
			buy.AddComponent<tk2dSprite>();
			buy.AddComponent<tk2dButton>();
			Obj("PriceText", Vector3.zero, buy.transform).AddComponent<tk2dTextMesh>();
			SkinView view = card.AddComponent<SkinView>();
			Set(view, "type", types.GetValue(i));
			Set(view, "button", buy.GetComponent<tk2dButton>());
			Set(view, "SelectButton", WithComponent<tk2dButton>(name + "Select").GetComponent<tk2dButton>());
			Set(view, "SelectedButton", WithComponent<tk2dButton>(name + "Selected").GetComponent<tk2dButton>());
			skins.obj[i] = card.transform;
		}

		Obj("StartGame", Vector3.zero).AddComponent<StartGame>();
	}

	/// <summary>
	/// A swiped list with the corners of its touch area and, when named, its scroll bar running
	/// between two positions.
	/// </summary>
	static T Swipe<T>(string name, System.Type scroll, string min, string max) where T : Component {
		GameObject go = Obj(name, Vector3.zero);
		T swipe = go.AddComponent<T>();
		if (typeof(T).GetField("leftTop", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic) != null) {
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
