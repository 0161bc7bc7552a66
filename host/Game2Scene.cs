// The Game2 scene (also loaded as GAME2): the board and its player, the cameras, the HUD and its
// views, the hazards and the ambient scripts.
using UnityEngine;

public static partial class Scenes {
	public static void BuildGame2() {
		Camera main = Cam("Main Camera", new Vector3(0, 20, 0), 8);
		main.tag = "MainCamera";
		Cam("UICamera", new Vector3(0, 100, 0), 1);

		// [own class, other helper] GameFacade: how it gets its two cameras (camera / cameraUI) is theirs to say.
		Obj("__GameController", Vector3.zero).AddComponent<GameFactory>();
		GameObject player = Obj("Player", Vector3.zero);
		player.AddComponent<PlayerController>();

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
		gameUI.AddComponent<UIGamePanel>();
		GameObject inventoryUI = Obj("InventoryUI", Vector3.zero);
		inventoryUI.AddComponent<InventoryView>();
		UiController ui = Obj("UiController", Vector3.zero).AddComponent<UiController>();
		Set(ui, "gameUI", gameUI);
		ui.inventoryUI = inventoryUI;
		Set(ui, "pauseUI", Obj("PauseUI", Vector3.zero));
		Set(ui, "popupUI", WithComponent<PopupView>("PopupUI"));
		Set(ui, "gameOverUI", View<GameOverView>("GameOverUI"));
		Set(ui, "winUI", View<WinView>("WinUI"));

		UIManager manager = Obj("UIManager", Vector3.zero).AddComponent<UIManager>();
		manager.BonusPopup = Obj("BonusPopup", Vector3.zero).AddComponent<BonusPopup>();
		// In a level, bonuses cost three times their shop price.
		manager.BonusPopup.PriceMultiplier = 3;

		Obj("TutorialPopup", Vector3.zero).AddComponent<TutorialPopup>();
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
	/// An end-of-level view: its statistics list starts hidden and opens from the view's button.
	/// </summary>
	static GameObject View<T>(string name) where T : Component {
		GameObject view = WithComponent<T>(name);
		GameObject stats = Obj(name + "Stats", Vector3.zero, view.transform);
		stats.AddComponent<StatisticSwipe>();
		stats.SetActive(false);
		Set(view.GetComponent<T>(), "stats", stats);
		return view;
	}
}
