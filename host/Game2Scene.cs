// The Game2 scene (also loaded as GAME2): the board and its player, the cameras, the HUD and its
// views, the hazards and the ambient scripts.
using UnityEngine;

public static partial class Scenes {
	public static void BuildGame2() {
		Camera main = Cam("Main Camera", new Vector3(0, 20, 0), 8);
		main.tag = "MainCamera";
		Cam("UICamera", new Vector3(0, 100, 0), 1);

		// The menu makes it and keeps it across loads; a run started in this scene makes its own.
		if (PlayHavenController.Instance == null) {
			GameObject playHaven = Obj("PlayHavenController", Vector3.zero);
			playHaven.AddComponent<PlayHavenController>();
			Object.DontDestroyOnLoad(playHaven);
		}
		Obj("__GameController", Vector3.zero).AddComponent<GameFactory>();
		GameObject player = Obj("Player", Vector3.zero);
		player.AddComponent<PlayerController>();
		// The sapper, drawn in the skin worn.
		player.AddComponent<tk2dSprite>();
		// The gear the player's view shows when worn.
		foreach (string gear in new[] { "Mask", "Helmet", "Armor", "Boots" }) {
			Obj(gear, Vector3.zero, player.transform).SetActive(false);
		}

		// The eight arrows around the player, each lit when its neighbour can be entered.
		for (int dy = -1; dy <= 1; dy++) {
			for (int dx = -1; dx <= 1; dx++) {
				if (dx != 0 || dy != 0) {
					ArrowController arrow = Obj("Arrow" + dx + "," + dy, new Vector3(dx, 0.4f, dy), player.transform).AddComponent<ArrowController>();
					Set(arrow, "offsetX", dx);
					Set(arrow, "offsetY", dy);
				}
			}
		}
		Obj("MainArrow", Vector3.zero).AddComponent<MainArrow>();

		// The HUD panel first: its Start finds the inventory view before UiController's Start hides it.
		GameObject gameUI = Obj("GameUI", Vector3.zero);
		UIGamePanel panel = gameUI.AddComponent<UIGamePanel>();
		// The HUD: the score, and the info panel with the health left, as the prefabs hold them.
		panel.scoreTextMesh = Obj("Score", Vector3.zero, gameUI.transform).AddComponent<tk2dTextMesh>();
		panel.scoreTextMesh.text = "0";
		GameObject info = Obj("Info", Vector3.zero, gameUI.transform);
		Obj("Hp", Vector3.zero, info.transform).AddComponent<tk2dTextMesh>();
		GameObject inventoryUI = Obj("InventoryUI", Vector3.zero);
		inventoryUI.AddComponent<InventoryView>();
		// The inventory's slots, one a kind of bonus picked up on the level.
		for (int i = 0; i < 12; i++) {
			GameObject slot = Obj("Slot" + i, Vector3.zero, inventoryUI.transform);
			Sprite("Icon", slot.transform);
			Obj("Count", Vector3.zero, slot.transform).AddComponent<tk2dTextMesh>();
		}
		UiController ui = Obj("UiController", Vector3.zero).AddComponent<UiController>();
		Set(ui, "gameUI", gameUI);
		Set(ui, "info", info);
		// The HUD's bonus buttons, which UiController shows, greys and turns on or off itself (so not
		// among the panel's buttons); dynamite is saved hidden, shown when owned.
		foreach (string button in new[] { "heal HealButton", "stinger StingerButton", "blende BlendeButton" }) {
			string[] field = button.Split(' ');
			GameObject go = Button(field[0], null, ui, field[1]).gameObject;
			go.AddComponent<tk2dSprite>();
			go.SetActive(field[0] != "blende");
			Set(ui, field[0], go);
		}
		ui.inventoryUI = inventoryUI;
		// The pause menu, whose buttons send their messages to UiController; it joins sound and music itself.
		GameObject pauseUI = Obj("PauseUI", Vector3.zero);
		Set(ui, "pauseUI", pauseUI);
		Button("PauseResume", pauseUI.transform, ui, "PauseResumeButton");
		GameObject restart = Button("PauseRestart", pauseUI.transform, ui, "PauseRestartButton").gameObject;
		restart.AddComponent<tk2dSprite>();
		Set(ui, "pauseMenuRastartButton", restart);
		Button("PauseMainMenu", pauseUI.transform, ui, "PauseMainMenu");
		Button("PauseInventory", pauseUI.transform, ui, "PauseInventoryButton");
		Button("PauseHelp", pauseUI.transform, ui, "ShowHelpPopup");
		Set(ui, "soundButton", Obj("soundButton", Vector3.zero, pauseUI.transform).AddComponent<tk2dButton>());
		Set(ui, "musicButton", Obj("musicButton", Vector3.zero, pauseUI.transform).AddComponent<tk2dButton>());
		// The alert of a coming danger, closed by its button.
		GameObject dangerUI = Obj("DangerUI", Vector3.zero);
		Set(ui, "dangerUI", dangerUI);
		Button("DangerClose", dangerUI.transform, ui, "CloseDanger");
		// The yes/no dialog behind the pause menu's restart and main menu; it hides itself on Awake.
		ConfirmationPopupView confirmation = Obj("ConfirmationPopup", Vector3.zero).AddComponent<ConfirmationPopupView>();
		Set(confirmation, "question", Obj("Question", Vector3.zero, confirmation.transform).AddComponent<tk2dSprite>());
		Set(confirmation, "yesButton", Obj("Yes", Vector3.zero, confirmation.transform).AddComponent<tk2dButton>());
		Set(confirmation, "noButton", Obj("No", Vector3.zero, confirmation.transform).AddComponent<tk2dButton>());
		GameObject popupUI = WithComponent<PopupView>("PopupUI");
		Set(ui, "popupUI", popupUI);
		// The pop-up of a found or offered bonus: its pictures, texts, and the buttons that send
		// their messages to UiController.
		PopupView popupView = popupUI.GetComponent<PopupView>();
		foreach (string field in new[] { "bonusIcon", "bonusInfoIcon", "arrowIcon" }) {
			GameObject icon = Obj(field, Vector3.zero, popupUI.transform);
			icon.AddComponent<MeshRenderer>();
			Set(popupView, field, icon.AddComponent<tk2dSprite>());
		}
		Set(popupView, "popupNameText", Obj("popupNameText", Vector3.zero, popupUI.transform).AddComponent<tk2dTextMesh>());
		Set(popupView, "popupInfoText", Obj("popupInfoText", Vector3.zero, popupUI.transform).AddComponent<tk2dTextMesh>());
		popupView.RedBuyButton = Button("RedBuyButton", popupUI.transform, ui, "RedBuyButtonPressed");
		popupView.RedPriceText = Obj("RedPriceText", Vector3.zero, popupView.RedBuyButton.transform).AddComponent<tk2dTextMesh>();
		popupView.WhiteBuyButton = Button("WhiteBuyButton", popupUI.transform, ui, "WhiteBuyButtonPressed");
		popupView.WhitePriceText = Obj("WhitePriceText", Vector3.zero, popupView.WhiteBuyButton.transform).AddComponent<tk2dTextMesh>();
		Button("PopupClose", popupUI.transform, ui, "ClosePopup");
		Set(ui, "gameOverUI", View<GameOverView>("GameOverUI"));
		Set(ui, "winUI", View<WinView>("WinUI"));

		UIManager manager = Obj("UIManager", Vector3.zero).AddComponent<UIManager>();
		manager.BonusPopup = Obj("BonusPopup", Vector3.zero).AddComponent<BonusPopup>();
		// The bonus offer fills the game's pop-up view, whose buy buttons UiController hears.
		manager.PopupView = popupUI.GetComponent<PopupView>();
		// In a level, bonuses cost three times their shop price.
		manager.BonusPopup.PriceMultiplier = 3;
		// The in-app shop that the red buy button opens over the game, hidden until then.
		SuperShopSwipe superShop = Swipe<SuperShopSwipe>("SuperShopSwipe", typeof(SuperShopScroll), "minX", "maxX");
		Set(superShop, "cam", GameObject.Find("UICamera").GetComponent<Camera>());
		manager.SuperShopScroll = superShop.gameObject;
		manager.SuperShopBG = Obj("SuperShopBG", Vector3.zero);
		Button("SuperShopClose", manager.SuperShopBG.transform, ui, "SuperShopClosePressed");
		manager.SuperShopScroll.SetActive(false);
		manager.SuperShopBG.SetActive(false);

		// The tutorial window: its picture (sprite) explains the feature; the close button hides it.
		TutorialPopup tutorial = Obj("TutorialPopup", Vector3.zero).AddComponent<TutorialPopup>();
		GameObject window = Obj("TutorialWindow", Vector3.zero, tutorial.transform);
		Set(tutorial, "window", window.AddComponent<tk2dSprite>());
		Set(tutorial, "closeButton", Obj("TutorialClose", Vector3.zero, window.transform).AddComponent<tk2dButton>());
		Obj("PoisonClouds", Vector3.zero).AddComponent<PoisonClouds>();
		Obj("PlaneController", Vector3.zero).AddComponent<PlaneController>();

		// Ambient scripts.
		Obj("Weather", Vector3.zero).AddComponent<WeatherController>();
		Obj("Seagulls", Vector3.zero).AddComponent<RandomSeaguls>();
		GameObject thunder = Obj("ThunderLight", Vector3.zero);
		thunder.AddComponent<Animation>();
		thunder.AddComponent<RandomThunderLight>();
		RandomExplosions explosions = Obj("Explosions", new Vector3(0, 0, 30)).AddComponent<RandomExplosions>();
		Set(explosions, "_minDelay", 3f);
		Set(explosions, "_maxDelay", 8f);
		Set(explosions, "_minX", -6f);
		Set(explosions, "_maxX", 6f);
		Obj("Trees", new Vector3(-8, 0, 0)).AddComponent<TreesAnimation>();
		Obj("Sun", new Vector3(0, 30, 0)).AddComponent<Rotating>();
		Obj("UICameraFade", Vector3.zero).AddComponent<UICameraFade>();
	}

	/// <summary>
	/// A button that sends its message to a script's object when pressed, as the scene's buttons do.
	/// </summary>
	static tk2dButton Button(string name, Transform parent, Component target, string message) {
		return Join(Obj(name, Vector3.zero, parent).AddComponent<tk2dButton>(), target, message);
	}

	/// <summary>
	/// Joins a button of the scene to the message it sends to a script's object.
	/// </summary>
	static tk2dButton Join(tk2dButton button, Component target, string message) {
		button.ButtonPressedEvent += b => target.SendMessage(message);
		return button;
	}

	/// <summary>
	/// An end-of-level view, saved inactive in the scene (its OnEnable marks the level's end): its
	/// statistics list, with its scroll bar, starts hidden and opens from the view's button.
	/// </summary>
	static GameObject View<T>(string name) where T : Component {
		GameObject view = WithComponent<T>(name);
		view.SetActive(false);
		GameObject stats = Swipe<StatisticSwipe>(name + "Stats", typeof(StattisticScroll), "minY", "maxY").gameObject;
		stats.transform.parent = view.transform;
		stats.SetActive(false);
		Set(view.GetComponent<T>(), "stats", stats);
		return view;
	}
}
