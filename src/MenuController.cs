/*
 * Runs the main menu scene. Start wires every tk2d button to handlers that show and hide panels:
 * the game-mode lobby, campaign map, puzzle modes, options, shop and inventory, leaderboard,
 * achievements, help and popups. Most dismissible panels set an is* flag and add one to the byte
 * counter cascade, and their close methods clear the flag and take one off. Update reads those
 * flags in a fixed priority so Escape closes the topmost layer, or asks to quit when cascade is
 * zero. Shared game state lives in PlayerInfo.instance. Leaving the menu goes through
 * Application.LoadLevel, to "GAME2" for play or back to "Menu" after a reset, and Start reopens
 * the map, shop or inventory when PlayerInfo flags ask for it.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Only one instance is expected per scene; Awake stores it in the static Instance so other
/// components can call the public show and close methods.
/// </summary>
public class MenuController : TouchBehaviour
{
	/// <summary>
	/// Set only by ShowOverlimitPopup2 and cleared by CloseOverlimit; it is the third flag Update
	/// checks on Escape.
	/// </summary>
	public bool isOverlimitShow;
	
	/// <summary>
	/// Set by both leaderboard buttons; while true, Escape calls CloseLeaderboard.
	/// </summary>
	public bool isLeaderboard;
	
	public bool isAchieve;
	
	public bool isNoConnect;
	
	public bool isNoMoney;
	
	/// <summary>
	/// True while the campaign level map is open; Escape then calls LevelBack, which returns to the
	/// lobby.
	/// </summary>
	public bool isCampaignMode;
	
	public bool isPuzzleMode;
	
	/// <summary>
	/// True while the game-mode lobby is open. Update checks it last, so Escape closes the lobby
	/// only after every layer above it is gone.
	/// </summary>
	public bool isLobby;
	
	public bool isOptions;
	
	public bool isInventory;
	
	public bool isShop;
	
	/// <summary>
	/// Set whenever ConfirmationPopupView is shown from here. While true, Escape declines and
	/// Return confirms.
	/// </summary>
	public bool isConfirm;

	public bool isHelp;

	/// <summary>
	/// Cleared by PopupClose and by the closePopup handler. No shown code sets it.
	/// </summary>
	public bool isPopup;

	//Каскадное закрытие по нажатию клавиши ESC (0 - выходим из игры, > 0 - закрываем открытое)
	public byte cascade = 0;

	[SerializeField] private tk2dButton quitBtn;
	
	/// <summary>
	/// Static, so it is shared across instances and survives a reload of the menu scene.
	/// ShowOverlimitPopup reads it once and resets it.
	/// </summary>
	public static bool isOverlimit = false;

	
	#region UI_Main_Menu

	[SerializeField] private tk2dButton campaign;

	[SerializeField] private tk2dButton options;
	
	[SerializeField] private tk2dButton menuShopButton;
	
	[SerializeField] private tk2dButton menuInventoryButton;
	
	[SerializeField] private tk2dButton nextSkinButton;
	
	[SerializeField] private tk2dButton prevSkinButton;
	
	[SerializeField] private tk2dButton config;

	/// <summary>
	/// Turned on with each overlay opened from the main menu and turned off by the methods that
	/// return to the main menu.
	/// </summary>
	[SerializeField] private GameObject mask;

	
	/// <summary>
	/// Shown or hidden together with the main menu buttons by enabledMenuButton.
	/// </summary>
	[SerializeField] private GameObject playerMenu;
	
	#endregion

	#region UI_GameMode
	
	[SerializeField] private tk2dButton campaignMode;

	[SerializeField] private tk2dButton puzzleMode;

	[SerializeField] private tk2dButton closeGamemode;
	
	/// <summary>
	/// Filled by setActiveGameMode with the passed-level count over 30.
	/// </summary>
	[SerializeField] private tk2dTextMesh campaignProgressText;

	
	/// <summary>
	/// Holds the lobby with the campaign and puzzle choices. setActiveGameMode activates it, and
	/// CampaignMode, PuzzleMode and CloseGameMode hide it.
	/// </summary>
	[SerializeField] private GameObject gameMode;
	#endregion
	
	#region UI_Puzzle_Mode
	
	[SerializeField] private tk2dButton backPuzzle;

	[SerializeField] private tk2dButton survivalButton;

	[SerializeField] private tk2dButton randomButton;

	[SerializeField] private tk2dTextMesh survivalScore;

	[SerializeField] private tk2dTextMesh randomScore;

	
	[SerializeField] private GameObject puzzle;
	#endregion

	#region UI_Leaderboard
	
	[SerializeField] private tk2dButton clearProgress;

	[SerializeField] private tk2dButton facebookBtn;
	
	[SerializeField] private GameObject facebookChecker;

	[SerializeField] private tk2dButton leaderboardBtn;
	
	[SerializeField] private tk2dButton moregamesBtn;

	[SerializeField] private tk2dButton twitterBtn;

	[SerializeField] private tk2dButton faceBtn;

	[SerializeField] private tk2dButton VKBtn;

	[SerializeField] private tk2dButton mailButton;

	[SerializeField] private tk2dButton gamecenterBtn;
	
	[SerializeField] private GameObject gamecenterChecker;
	
	#endregion

	#region UI_Options

	[SerializeField] private tk2dButton optionsBack;

	[SerializeField] private tk2dButton soundButton;

	[SerializeField] private tk2dButton musicButton;

	[SerializeField] private tk2dSprite soundIcon;

	[SerializeField] private tk2dSprite musicIcon;

	[SerializeField] private GameObject optionsWindow;
	#endregion

	#region UI_Levels_Menu

	[SerializeField]
	private tk2dButton levelBack;
	[SerializeField]
	private tk2dButton levelShop;
	
	[SerializeField]
	private tk2dButton levelInventory;

	[SerializeField]
	private tk2dButton achievButton;
	[SerializeField]
	private tk2dButton mapLeaderboardBtn;

	[SerializeField]
	private tk2dButton startGameButton;

	/// <summary>
	/// Shown with NewCampaignButton instead of startGameButton when globalHp is 0.
	/// NewCampaignButton checks whether it is visible to choose its confirmation text.
	/// </summary>
	[SerializeField]
	private tk2dButton ContinueButton;
	[SerializeField]
	private tk2dButton NewCampaignButton;
	
	[SerializeField]
	private tk2dTextMesh startGameButtonText;
	[SerializeField]
	private tk2dSprite startGameButtonIcon;

	[SerializeField] private BonusPopup BonusBuyPopup;
	#endregion

	#region UI_Map_OBJ

	[SerializeField]
	private GameObject levelMap;
	[SerializeField]
	private GameObject pulse;
	/// <summary>
	/// Assigned in the inspector. No method here reads it.
	/// </summary>
	[SerializeField]
	private LevelsView levelView;

	#endregion

	#region UI_Navigate

	[SerializeField]
	private tk2dButton navigateShop;

	[SerializeField]
	private tk2dButton navigateInventory;
	
	[SerializeField]
	private tk2dButton navigateBack;
	
	[SerializeField]
	private tk2dSprite navigateShopIcon;
	
	[SerializeField]
	private tk2dSprite navigateInventoryIcon;
	[SerializeField]
	private GameObject navigate;
	/// <summary>
	/// Shown while the map, puzzle panel, shop or inventory is open; LevelBack, BackPuzzle and the
	/// menu branch of NavigateBack hide it again.
	/// </summary>
	[SerializeField]
	private GameObject info;
	
	
	[SerializeField]
	private GameObject shop;
	
	/// <summary>
	/// Shows opened achievements over the total, written by setAchieve when the panel opens.
	/// </summary>
	[SerializeField]
	private tk2dTextMesh countText;
	#endregion

	#region UI_Achiev

	[SerializeField]
	private tk2dButton achievClose;

	[SerializeField]
	private GameObject achiev;
	[SerializeField]
	private GameObject achievSlide;
	
	#endregion

	#region UI_Inventory

	[SerializeField]
	private GameObject inventory;

	/// <summary>
	/// Fetched from the inventory hierarchy in Start. setDictionary is called on it each time the
	/// inventory tab is shown so it reflects current items.
	/// </summary>
	private InventoryView _view;

	[SerializeField]
	private GameObject player;

	#endregion

	#region UI_WaitBackground
	[SerializeField]
	private GameObject waitBackground;
	#endregion

	#region Popup

	[SerializeField]
	private GameObject bonusPopup;
	
	/// <summary>
	/// Filled by showPopup with the Type passed in. showPopupShop fills popupViewShop the same way.
	/// </summary>
	[SerializeField]
	private PopupView popupView;
	
	[SerializeField]
	private tk2dButton closePopup;

	/// <summary>
	/// Raised after the bonus popup closes, by the closePopup handler, PopupClose and ClosePopup.
	/// The null check allows it to have no subscribers.
	/// </summary>
	public event Action OnPopupClosed;
	
	[SerializeField]
	private GameObject bonusPopupShop;
	
	[SerializeField]
	private PopupView popupViewShop;
	
	[SerializeField]
	private tk2dButton closePopupShop;

	/// <summary>
	/// Both buy events are raised only through the private forwarding methods further down.
	/// </summary>
	public event Action OnRedBuyButtonPressed;

	public event Action OnWhiteBuyButonPressed;
	#endregion

	#region LeaderBoard

	[SerializeField]
	private GameObject leaderBoardWindow;

	[SerializeField]
	private GameObject leaderBoardList;

	[SerializeField]
	private LeaderboardSwipe facebookList;

	[SerializeField]
	private LeaderboardSwipe gamecenterList;
	
	[SerializeField]
	private tk2dButton leaderBoardCloseButton;
	#endregion

	#region others
	/// <summary>
	/// True while DownloadPlist runs. CampaignMode will not open the map while it is set, and
	/// ParsePlist clears it.
	/// </summary>
	private bool isLoadPlist;

	/// <summary>
	/// Records where the shop or inventory was opened from. True means the main menu and false
	/// means the level map, and NavigateBack uses it to pick what to show again.
	/// </summary>
	private bool returnFromMenu;

	/// <summary>
	/// Public read, private write, so only Awake assigns the instance.
	/// </summary>
	public static MenuController Instance { get; private set; }

	public string MailReceiver = "feedback@crazysapper.zalderex.example";

	/// <summary>
	/// Subject and body are read from the localization table when the component object is built,
	/// before Awake. The mail handler URL-escapes both.
	/// </summary>
	public string MailSubject = Localizator.node["KEY_AskDeveloperAboutCrazySapper"].Value;

	public string MailBody = Localizator.node["KEY_TypeYourQuestionOrFeedbackHere"].Value;

	[SerializeField]
	private GameObject livePopup;
	
	[SerializeField]
	private tk2dButton closeLivePopup;
	
	[SerializeField]
	private GameObject overlimitPopup;
	
	[SerializeField]
	private tk2dButton closeOverlimitPopup;
	
	[SerializeField]
	private GameObject overlimitPopup2;
	
	[SerializeField]
	private tk2dButton closeOverlimitPopup2;
	
	[SerializeField]
	private GameObject successfullBuyPopup;
	
	[SerializeField]
	private tk2dButton closeSuccessfullBuyPopup;

	#region Help

	[SerializeField] private tk2dButton helpButton;

	[SerializeField] private tk2dButton closeHelpButton;
	
	[SerializeField] private tk2dButton closeHelpButton2;
	
	[SerializeField] private GameObject helpPopup;

	#endregion

	#region Comix

	[SerializeField] private GameObject introComix;

	[SerializeField] private GameObject finalComix;

	[SerializeField] private tk2dButton replayComix;

	#endregion

	#region Campaign Mode

	[SerializeField]
	private tk2dTextMesh _isOpenPuzzle;
	
	/// <summary>
	/// Shown by Start when lastComplete equals 29 on returning to the map, and hidden by
	/// ClosePuzzleOpenedPopup.
	/// </summary>
	[SerializeField] private GameObject _puzzleModeOpenedPopup;

	[SerializeField] private tk2dTextMesh _campaignScoreLabel;

	[SerializeField] private tk2dButton closeGameButton;

	/// <summary>
	/// Remembers which screen opened the leaderboard (true for options, false for the level map) so
	/// CloseLeaderboard brings back that same screen.
	/// </summary>
	private bool _isLeaderboardFromOptions;
	#endregion
	#endregion

	private void Awake()
	{
		// Assigned in Awake rather than Start so other objects' Start methods can already use
		// Instance.
		Instance = this;
		
		// Hands ConnectReport the prefabs, cameras and text meshes it uses for its "no connection"
		// and "no money" overlays. Both calls must run before any handler calls
		// ConnectReport.Show.
		ConnectReport.Init(connectPrefab, mainMenuCam, superShopCam, textMesh);
		ConnectReport.InitMoney(moneyPrefab, shopCam, skinCam, moneyTextMesh);
		
		// Pressing the connection overlay hides it at once. The delayed SetClosed, called by name,
		// clears ConnectReport.isOpened a tenth of a second later, so that same press is less
		// likely to count as a new one.
		connectPrefab.GetComponent<tk2dButton>().ButtonPressedEvent += (tk2dButton arg0) =>
		{
				Invoke("SetClosed", 0.1f);
				connectPrefab.gameObject.SetActive(false);
		};
		
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// A positive cascade means some layer is open. The flags are tested from most
			// transient (no-money, no-connect, overlimit) to most persistent (lobby), and only the
			// first match is closed. If cascade is positive but no flag matches, Escape does
			// nothing.
			if (cascade > 0)
			{
				if (isNoMoney)
				{
					ConnectReport.CloseNoMoney();
					return;
				}
				else if (isNoConnect)
				{
					ConnectReport.CloseNoConnect();
					return;
				}else if (isOverlimitShow)
				{
					CloseOverlimit();
					return;
				}
				else if (isAchieve)
				{
					CloseAchieve();
					return;
				}
				else if (isHelp)
				{
					CloseHelp();
					return;
				}
				else if (isPopup)
				{
					PopupClose();
					return;
				}
				else if (isConfirm)
				{
					ConfirmationPopupView.Instance.DeclineMenu();
					return;
				}
				else if (isLeaderboard)
				{
					CloseLeaderboard();
					return;
				}
				else if (isInventory || isShop)
				{
					NavigateBack();
					return;
				}
				else if (isOptions)
				{
					OptionsBack();
					return;
				}
				else if (isPuzzleMode)
				{
					BackPuzzle();
					return;
				}
				else if (isCampaignMode)
				{
					LevelBack();
					return;
				}
				else if (isLobby)
				{
					CloseGameMode();
					return;
				}
			}
			else
			{
				// With nothing open, Escape asks for quit confirmation. CloseGame raises cascade,
				// so the next Escape declines that dialog.
				CloseGame();
			}
		}
		else if(Input.GetKeyDown(KeyCode.Return) && isConfirm)
		{
			// Return accepts the open confirmation dialog in the same way its confirm button
			// would.
			ConfirmationPopupView.Instance.ConfirmMenu();
		}

		if (Input.anyKeyDown)
		{
			Debug.Log(cascade);
		}
	}
	
	public void SetClosed()
	{
		Debug.Log("CLOSED");
		// Lets ConnectReport show its connection overlay again; Awake runs this through Invoke
		// after the overlay is dismissed.
		ConnectReport.isOpened = false;
	}

	public override void Start()
	{
		// Analytics is initialised before any handler that sends events, such as the more-games
		// and help buttons.
		Analytics.Init();


		// The view is looked up before the inventory is deactivated, because
		// GetComponentInChildren without includeInactive skips inactive objects.
		_view = inventory.GetComponentInChildren<InventoryView>();
		inventory.SetActive(false);

		// Subscription to hpEvent; dealloc removes it, so a destroyed menu is not called back.
		PlayerInfo.instance.hpEvent += OnHPChanged;



		// The other scene sets at most one of isInventory, isShop or isMap before loading the
		// menu. Each branch rebuilds the screen the player came back to, and these branches leave
		// cascade unchanged except for the map branch.
		if (PlayerInfo.instance.isInventory)
		{
			returnFromMenu = PlayerInfo.instance.isReturnFromMenu;
			enabledMenuButton(false);
			info.SetActive(true);
			mask.SetActive(true);
			navigate.SetActive(true);
			inventory.SetActive(true);
			player.SetActive(true);
			_view.setDictionary();
			// Tab sprites mark which tab is active. The active tab's button is disabled so it
			// cannot be pressed again.
			navigateShopIcon.spriteId = navigateShopIcon.GetSpriteIdByName("UiTabLeft");
			navigateInventoryIcon.spriteId = navigateShopIcon.GetSpriteIdByName("UiTabRightActive");
			navigateShop.enabled = true;
			navigateInventory.enabled = false;
		}
		else if (PlayerInfo.instance.isShop)
		{
			returnFromMenu = PlayerInfo.instance.isReturnFromMenu;
			enabledMenuButton(false);
			info.SetActive(true);
			mask.SetActive(true);
			navigate.SetActive(true);
			player.SetActive(true);
			shop.SetActive(true);
			navigateShopIcon.spriteId = navigateShopIcon.GetSpriteIdByName("UiTabLeftActive");
			navigateInventoryIcon.spriteId = navigateShopIcon.GetSpriteIdByName("UiTabRight");
			navigateShop.enabled = false;
			navigateInventory.enabled = true;
			PlayerInfo.instance.coinUpdate();
		}
		else if (PlayerInfo.instance.isMap)
		{
			enabledMenuButton(false);
			info.SetActive(true);
			mask.SetActive(true);
			PlayerInfo.instance.gameMode = GameMode.eCampaign;
			Debug.Log("MAP_OPENED_HERE");
			isCampaignMode = true;
			isLobby = true;
			// Counts two layers, the lobby and the map, so two Escape presses return to the main
			// menu: LevelBack, then CloseGameMode.
			cascade = 2;
			levelMap.SetActive(true);
			// With no global HP left, the continue and new-campaign buttons replace the start
			// button and the failed-campaign bonus popup is offered. When lastComplete is 29, all
			// three buttons are hidden.
			if (PlayerInfo.instance.globalHp == 0)
			{
				UIManager.Instance.BonusPopup.ShowFromMenuScene(new CampaignFailedGlobalHpBonus());
				startGameButton.gameObject.SetActive(false);
				ContinueButton.gameObject.SetActive(true);
				NewCampaignButton.gameObject.SetActive(true);
			}
			else if (PlayerInfo.instance.lastComplete == 29)
			{
			    PlayHavenController.Instance.VersionComplete();
				finalComix.gameObject.SetActive(true);
				_puzzleModeOpenedPopup.SetActive(true);
				startGameButton.gameObject.SetActive(false);
				ContinueButton.gameObject.SetActive(false);
				NewCampaignButton.gameObject.SetActive(false);
			}
			else
			{
				startGameButton.gameObject.SetActive(true);
				ContinueButton.gameObject.SetActive(false);
				NewCampaignButton.gameObject.SetActive(false);
				startGameButtonText.text = Localizator.node["KEY_StartMission"].Value;
				startGameButtonText.Commit();
				startGameButtonIcon.renderer.enabled = true;
			}
		}
		// The request flags are cleared after they are read, so a later plain load of the menu
		// scene opens the main menu.
		PlayerInfo.instance.isInventory = false;
		PlayerInfo.instance.isMap = false;
		PlayerInfo.instance.isShop = false;

		// Sums every level's score for the label. For example, levels scoring 120, 0 and 85 show
		// "205".
		var _campaignScore = 0;
		foreach (var level in PlayerInfo.instance.levels)
		{
			_campaignScore += level.score;
		}
		_campaignScoreLabel.text = _campaignScore.ToString();
		_campaignScoreLabel.Commit();


		campaign.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				PressCampaign();
		};
		

		// Options is opened only from the main menu. Its sound and music icons are refreshed from
		// saved settings each time.
		options.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				isOptions = true;
				cascade += 1;
				Debug.Log("OPEN_OPTIONS");
				enabledMenuButton(false);
				mask.SetActive(true);
				optionsWindow.SetActive(true);
				setMusicIcon();
				setSoundIcon();
		};
		
		// Disables the main menu buttons and shows the wait background while the config download
		// runs. ParsePlist re-enables only campaign and options.
		config.ButtonPressedEvent += (tk2dButton arg0)=>
		{
				prevSkinButton.enabled = false;
				nextSkinButton.enabled = false;
				config.enabled = false;
				campaign.enabled = false;
				options.enabled = false;
				waitBackground.SetActive(true);
				StartCoroutine(DownloadPlist());
		};

		nextSkinButton.ButtonPressedEvent += (tk2dButton arg0) => PlayerInfo.instance.nextSkin();

		prevSkinButton.ButtonPressedEvent += (tk2dButton arg0) => PlayerInfo.instance.prevSkin();

		menuInventoryButton.ButtonPressedEvent += (tk2dButton arg0) => OpenMenuInventory();

		menuShopButton.ButtonPressedEvent += (tk2dButton arg0) => OpenMenuShop();

		campaignMode.ButtonPressedEvent += (tk2dButton arg0) => CampaignMode();

		puzzleMode.ButtonPressedEvent += (tk2dButton arg0) => PuzzleMode();

		backPuzzle.ButtonPressedEvent += (tk2dButton arg0) => BackPuzzle();
		
		closeGamemode.ButtonPressedEvent += (tk2dButton arg0) => CloseGameMode();

		// Locked puzzle modes show their unlock bonus popup instead of loading the game scene.
		survivalButton.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				if (PlayerInfo.instance.IsOpenSurvival)
				{
					waitBackground.SetActive(true);
					PlayerInfo.instance.gameMode = GameMode.eSurvival;
					Application.LoadLevel("GAME2");
				}
				else
				{
					UIManager.Instance.BonusPopup.ShowFromMenuScene(new SurvivalModeBonus());
				}
				
		};

		randomButton.ButtonPressedEvent += (tk2dButton arg0) =>
		{
			if (PlayerInfo.instance.IsOpenRandom)
			{
				waitBackground.SetActive(true);
				PlayerInfo.instance.gameMode = GameMode.eRandom;
				Application.LoadLevel("GAME2");
			}
			else
			{
				UIManager.Instance.BonusPopup.ShowFromMenuScene(new RandomModeBonus());
			}
		};

		// Confirming a progress reset sets the static restart flag, reinitialises PlayerInfo,
		// saves the empty state and reloads the menu scene.
		clearProgress.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				isConfirm = true;
				cascade += 1;
				Debug.Log("OPEN_CONFIRM");
			
				ConfirmationPopupView.Instance.Show(() =>
				{
					Debug.Log("START_HERE");
					PlayerInfo.isRestart = true;
					PlayerInfo.instance.init();
					Debug.Log("SAVE_HERE");
					PlayerInfo.instance.Save();
					Application.LoadLevel("Menu");
				}, "ClearProgress");
		};

		facebookBtn.ButtonPressedEvent += (tk2dButton arg0) => Application.OpenURL("https://www.facebook.com/zalderex");

		// CheckForMailAvailable returns true, so the mail button stays visible.
		if (!CheckForMailAvailable())
		{
			mailButton.gameObject.SetActive(false);
		}

		mailButton.ButtonPressedEvent += (tk2dButton arg0) => 
		{
			// Subject and body are URL-escaped before they go into the mailto link, since they are
			// localized free text.
			var url = string.Format("mailto:{0}?subject={1}&body={2}", "feedback@crazysapper.zalderex.example", WWW.EscapeURL(MailSubject), WWW.EscapeURL(MailBody));
			Application.OpenURL(url);
		};
		
		twitterBtn.ButtonPressedEvent += (tk2dButton arg0) => Application.OpenURL("https://twitter.com/crazysappergame");
			
		faceBtn.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				if (ConnectReport.HasConnection())
				{
					Application.OpenURL("https://www.facebook.com/zalderex");
				}
				else
				{
					ConnectReport.Show(Localizator.node["KEY_NoConnect"].Value);
				}
		};

		VKBtn.ButtonPressedEvent += (tk2dButton arg0) => { };

		gamecenterBtn.ButtonPressedEvent += (tk2dButton arg0) => { };

		moregamesBtn.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				Analytics.SendMoreGamesClicked();
				Application.OpenURL("http://zalderex.example/projects");
		};

		// Both branches need a connection check. Without one, ConnectReport shows its no-connect
		// overlay and no leaderboard state changes.
		leaderboardBtn.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				if (ConnectReport.HasConnection())
				{
					isLeaderboard = true;
					cascade += 1;
					// The options window is hidden under the leaderboard and brought back by
					// CloseLeaderboard because of this flag.
					_isLeaderboardFromOptions = true;
					optionsWindow.SetActive(false);
					leaderBoardWindow.SetActive(true);
					leaderBoardList.SetActive(true);
					UpdateGamcenterList();
				}
				else
				{
					ConnectReport.Show(Localizator.node["KEY_NoConnect"].Value);
				}
		};
		quitBtn.ButtonPressedEvent += (tk2dButton arg0) => CloseGame();

		// The map leaderboard opens without a connection check and refreshes the survival and
		// random high-score texts first.
		mapLeaderboardBtn.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				isLeaderboard = true;
				cascade += 1;
				Debug.Log("OPEN_LEADERBOARD");
				SurvivalText.text = PlayerInfo.instance.surviveScore.ToString();
				randomScoresText.text = PlayerInfo.instance.randomScore.ToString();
				_isLeaderboardFromOptions = false;
				levelMap.SetActive(false);
				optionsWindow.SetActive(false);

				leaderBoardWindow.SetActive(true);
				UpdateGamcenterList();
		};

		closeGameButton.ButtonPressedEvent += (tk2dButton arg0) => Application.Quit();
			
		leaderBoardCloseButton.ButtonPressedEvent += (tk2dButton arg0) => CloseLeaderboard();

		optionsBack.ButtonPressedEvent += (tk2dButton arg0) => OptionsBack();

		// Each toggle is saved right away, then its icon is refreshed from the stored value.
		soundButton.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				PlayerInfo.instance.isSound = !PlayerInfo.instance.isSound;
				PlayerInfo.instance.Save();
				setSoundIcon();
		};

		musicButton.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				PlayerInfo.instance.isMusic = !PlayerInfo.instance.isMusic;
				PlayerInfo.instance.Save();
				setMusicIcon();
		};
		// The live, first overlimit and successful-buy popups do not use cascade. Their close
		// buttons only hide the popup and re-enable UiMenuController's buttons.
		closeLivePopup.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				livePopup.SetActive(false);
				UiMenuController.instance.buttonsEnable(true);
		};
		
		closeOverlimitPopup.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				Debug.Log("CLOSE_OVERLIMIT");
				overlimitPopup.SetActive(false);
				UiMenuController.instance.buttonsEnable(true);
		};
		
		closeOverlimitPopup2.ButtonPressedEvent += (tk2dButton arg0) => CloseOverlimit();
		
		closeSuccessfullBuyPopup.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				successfullBuyPopup.SetActive(false);
				UiMenuController.instance.buttonsEnable(true);
		};
		
		levelBack.ButtonPressedEvent += (tk2dButton arg0) => LevelBack();

		levelInventory.ButtonPressedEvent += (tk2dButton arg0) => LevelInventory();
		
		levelShop.ButtonPressedEvent += (tk2dButton arg0) => LevelShop();

		achievButton.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				isAchieve = true;
				cascade += 1;
				Debug.Log("SHOW_ACHIEVE");
				levelMap.SetActive(false);
				setAchieve(true);
		};

		startGameButton.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				// With globalHp 0 or lastComplete 29 the press resets and saves progress and
				// reloads the menu. Otherwise it plays the level after the last completed one:
				// lastComplete 4 loads GAME2 with currentLevel 5.
				if (PlayerInfo.instance.globalHp == 0 || PlayerInfo.instance.lastComplete == 29)
				{
					PlayerInfo.instance.init();
					PlayerInfo.instance.Save();
					Application.LoadLevel("Menu");
				}
				else
				{
					ShowWaitBackground();
					PlayerInfo.instance.currentLevel = PlayerInfo.instance.lastComplete + 1;
					Application.LoadLevel("GAME2");
				}
		};

		NewCampaignButton.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				isConfirm = true;
				cascade += 1;
				Debug.Log("OPEN_CONFIRM");
				PlayerInfo.isRestart = true;
				// The confirmation text depends on whether the continue option is visible:
				// RestartCampaign when globalHp ran out, ClearProgress otherwise.
				var _confirmKey = string.Empty;
				if (ContinueButton.gameObject.activeSelf)
				{
					_confirmKey = "RestartCampaign";
				}
				else
				{
					_confirmKey = "ClearProgress";
				}
				ConfirmationPopupView.Instance.Show(() =>
				{
					Debug.Log("StartRestart");
					PlayerInfo.instance.init();
					PlayerInfo.instance.Save();
					Application.LoadLevel("Menu");
				}, _confirmKey);
		};


		ContinueButton.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				// Continuing after a failed campaign goes through the global-HP bonus popup.
				// ContinueCampaign is the public method that restores the start button.
				UIManager.Instance.BonusPopup.ShowFromMenuScene(new GlobalHpBonus());
		};
		
		achievClose.ButtonPressedEvent += (tk2dButton arg0) => CloseAchieve();

		navigateBack.ButtonPressedEvent += (tk2dButton arg0) => NavigateBack();

		navigateShop.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				// Tab switches are ignored while ConnectReport's money overlay is open, so the
				// shop and inventory panels do not change under it.
				if (ConnectReport.isOpenedMoney)
				{
					return;
				}
				shop.SetActive(true);
				inventory.SetActive(false);
				navigateShopIcon.spriteId = navigateShopIcon.GetSpriteIdByName("UiTabLeftActive");
				navigateInventoryIcon.spriteId = navigateShopIcon.GetSpriteIdByName("UiTabRight");
				navigateShop.enabled = false;
				navigateInventory.enabled = true;
				PlayerInfo.instance.coinUpdate();
		};

		navigateInventory.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				if (ConnectReport.isOpenedMoney)
				{
					return;
				}
				// Leaving the shop for the inventory restores the player's real skin.
				PlayerInfo.instance.ReturnRealSkin();
				shop.SetActive(false);
				inventory.SetActive(true);
				_view.setDictionary();
				navigateShopIcon.spriteId = navigateShopIcon.GetSpriteIdByName("UiTabLeft");
				navigateInventoryIcon.spriteId = navigateShopIcon.GetSpriteIdByName("UiTabRightActive");
				navigateShop.enabled = true;
				navigateInventory.enabled = false;
		};

		closePopup.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				// While UIManager reports the shop is open, this close is ignored and the popup
				// stays up.
				if (UIManager.isShopOpened)
				{
					Debug.Log("DISCARDED_CLOSE");
					return;
				}
				Debug.Log("POPUP_CLOSED - MENUCONTROLLER");
				isPopup = false;
				// cascade is a byte, so this guard, like the others, keeps 0 from wrapping to 255
				// when a close runs with nothing counted.
				if (cascade != 0)
				{
					cascade -= 1;
				}
				bonusPopup.SetActive(false);
				UiMenuController.instance.buttonsEnable(true);
				if (OnPopupClosed != null)
				{
					OnPopupClosed();
				}
		};

		closePopupShop.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				Debug.Log("POPUP_CLOSED - MENUCONTROLLER_2");
				bonusPopupShop.SetActive(false);
				UiMenuController.instance.buttonsEnable(true);
		};

		helpButton.ButtonPressedEvent += (tk2dButton arg0) =>
		{
				isHelp = true;
				cascade += 1;
				Debug.Log("SHOW_HELP");
				Analytics.SendHelpClicked();
				helpPopup.SetActive(true);
				mask.SetActive(true);
		};

		closeHelpButton.ButtonPressedEvent += (tk2dButton arg0) => CloseHelp();

		closeHelpButton2.ButtonPressedEvent += (tk2dButton arg0) => CloseHelp();

		// Replays the intro comic by activating its object again.
		replayComix.ButtonPressedEvent += (tk2dButton arg0) => introComix.SetActive(true);

		waitBackground.SetActive(false);

		// Runs last, after all handlers are wired. Broken saved progress then triggers a reset and
		// reload of the menu.
		FixReinstallIssue();
	}

	/// <summary>
	/// Closes only the second overlimit popup, the one that counted in cascade, and re-enables
	/// UiMenuController's buttons.
	/// </summary>
	public void CloseOverlimit()
	{
		isOverlimitShow = false;
		if (cascade != 0)
		{
			cascade -= 1;
		}
		Debug.Log("CLOSE_OVERLIMIT_2");
		overlimitPopup2.SetActive(false);
		UiMenuController.instance.buttonsEnable(true);
	}
	
	
	/// <summary>
	/// Opens the quit confirmation. The dialog's decline path, ConfirmationPopupView.DeclineMenu,
	/// handles the flag and counter afterwards.
	/// </summary>
	private void CloseGame()
	{
		isConfirm = true;
		cascade += 1;
		Debug.Log("SHOW_CONFIRM");
		ConfirmationPopupView.Instance.Show(() =>
			{
				Application.Quit();
			},"Quit");
	}

	private void CloseLeaderboard()
	{
		isLeaderboard = false;
		if (cascade != 0)
		{
			cascade -= 1;
		}
		Debug.Log("CLOSE_LEADERBOARD");

		// Puts back the screen that opened the leaderboard: the options window if it came from
		// options, otherwise the level map.
		optionsWindow.SetActive(_isLeaderboardFromOptions);
		levelMap.SetActive(!_isLeaderboardFromOptions);
		leaderBoardWindow.SetActive(false);
		leaderBoardList.SetActive(false);
	}

	/// <summary>
	/// Brings the map back, since achievements are opened only from the map.
	/// </summary>
	private void CloseAchieve()
	{
		isAchieve = false;
		if (cascade != 0)
		{
			cascade -= 1;
		}
		Debug.Log("CLOSE_ACHIEVE");
		levelMap.SetActive(true);
		setAchieve(false);
	}

	/// <summary>
	/// Opening the shop from the map marks the return target as the map. The bonus shop content is
	/// opened before the coin display refreshes.
	/// </summary>
	private void LevelShop()
	{
		isShop = true;
		cascade += 1;
		Debug.Log("OPEN_MAP_SHOP");
		returnFromMenu = false;
		levelMap.SetActive(false);
		navigate.SetActive(true);
		player.SetActive(true);
		shop.SetActive(true);
		navigateShopIcon.spriteId = navigateShopIcon.GetSpriteIdByName("UiTabLeftActive");
		navigateInventoryIcon.spriteId = navigateShopIcon.GetSpriteIdByName("UiTabRight");
		navigateShop.enabled = false;
		navigateInventory.enabled = true;
		ShopController.Instance.OpenBonusShop();
		PlayerInfo.instance.coinUpdate();
	}
	
	/// <summary>
	/// Like LevelShop but with the inventory tab active and its item list refreshed.
	/// </summary>
	private void LevelInventory()
	{
		isInventory = true;
		cascade += 1;
		Debug.Log("OPEN_MAP_INVENTORY");
		returnFromMenu = false;
		levelMap.SetActive(false);
		navigate.SetActive(true);
		inventory.SetActive(true);
		player.SetActive(true);
		_view.setDictionary();
		navigateShopIcon.spriteId = navigateShopIcon.GetSpriteIdByName("UiTabLeft");
		navigateInventoryIcon.spriteId = navigateShopIcon.GetSpriteIdByName("UiTabRightActive");
		navigateShop.enabled = true;
		navigateInventory.enabled = false;
	}

	/// <summary>
	/// Returns from the map to the lobby. setActiveGameMode re-shows the lobby with fresh progress
	/// and unlock texts.
	/// </summary>
	private void LevelBack()
	{
		isCampaignMode = false;
		if (cascade != 0)
		{
			cascade -= 1;
		}
		Debug.Log("CLOSE_MAP");
		info.SetActive(false);
		setActiveGameMode();
		levelMap.SetActive(false);
	}

	/// <summary>
	/// The flag and counter are raised before the try block, so they stay set even when the map is
	/// not opened because a download is running or an exception occurs.
	/// </summary>
	private void CampaignMode()
	{
		isCampaignMode = true;
		cascade += 1;
		Debug.Log("OPEN_CAMPAIGN_MODE");

		try
		{
			// Shows the intro comic once, the first time the campaign opens after level 0 is
			// passed, and records that it was shown. Indexing levels[0] throws on an empty or
			// missing list, which the catch below handles.
			if (PlayerInfo.instance.levels[0].state == LevelState.ePassed && !PlayerInfo.instance.isComixShown)
			{
				introComix.SetActive(true);
				PlayerInfo.instance.isComixShown = true;
			}
			// Turns on the pulse object only when lastComplete is 0.
			if (PlayerInfo.instance.lastComplete == 0)
			{
				pulse.SetActive(true);
			}
			// While the config download runs, the campaign map is not opened.
			if (!isLoadPlist)
			{
				PlayerInfo.instance.gameMode = GameMode.eCampaign;
				gameMode.SetActive(false);
				levelMap.SetActive(true);
				info.SetActive(true);
				if (PlayerInfo.instance.globalHp == 0)
				{
					UIManager.Instance.BonusPopup.ShowFromMenuScene(new CampaignFailedGlobalHpBonus());
					startGameButton.gameObject.SetActive(false);
					ContinueButton.gameObject.SetActive(true);
					NewCampaignButton.gameObject.SetActive(true);
				}
				else if (PlayerInfo.instance.lastComplete == 29)
				{
					startGameButton.gameObject.SetActive(false);
					ContinueButton.gameObject.SetActive(false);
					NewCampaignButton.gameObject.SetActive(false);
				}
				else
				{
					startGameButton.gameObject.SetActive(true);
					ContinueButton.gameObject.SetActive(false);
					NewCampaignButton.gameObject.SetActive(false);
					startGameButtonText.text = Localizator.node["KEY_StartMission"].Value;
					startGameButtonText.Commit();
					startGameButtonIcon.renderer.enabled = true;
				}
			}
		}
		catch (System.Exception)	{
			// Any exception while reading progress resets PlayerInfo and reloads the menu scene.
			InitPlayerInfo ();
		}

	}

	/// <summary>
	/// Closes the puzzle panel and goes back to the lobby.
	/// </summary>
	private void BackPuzzle()
	{
		isPuzzleMode = false;
		if (cascade != 0)
		{
			cascade -= 1;
		}
		Debug.Log("CLOSE_PUZZLE_MODE");
		setActiveGameMode();
		puzzle.SetActive(false);
		info.SetActive(false);
	}
	
	/// <summary>
	/// Closes the lobby and hands control back to the main menu buttons.
	/// </summary>
	private void CloseGameMode()
	{
		isLobby = false;
		if (cascade != 0)
		{
			cascade -= 1;
		}
		Debug.Log("CLOSE_LOBBY");
		enabledMenuButton(true);
		gameMode.SetActive(false);
		mask.SetActive(false);
	}
	
	/// <summary>
	/// Opens the lobby from the main menu, locking the main menu buttons under the mask.
	/// </summary>
	private void PressCampaign()
	{
		isLobby = true;
		cascade += 1;
		Debug.Log("OPEN_LOBBY");
		enabledMenuButton(false);
		mask.SetActive(true);
		setActiveGameMode();
	}
	
	private void OptionsBack()
	{
		isOptions = false;
		// Sets the counter straight to zero instead of subtracting one, so the next Escape with
		// nothing open asks to quit.
		cascade = 0;
		Debug.Log("BACK_TO_MAIN_MENU");
		enabledMenuButton(true);
		optionsWindow.SetActive(false);
		mask.SetActive(false);
	}
	
	private void NavigateBack()
	{
		// Ignored while the money overlay is open, the same rule the tab buttons follow.
		if (ConnectReport.isOpenedMoney)
		{
			return;
		}
		navigate.SetActive(false);
		player.SetActive(false);
		shop.SetActive(false);
		inventory.SetActive(false);
		PlayerInfo.instance.ReturnRealSkin();
		// Opened from the main menu, it hides info and the mask and re-enables the menu buttons.
		// Opened from the map, it only shows the map again. Both branches clear both shop flags.
		if (returnFromMenu)
		{
			isShop = false;
			isInventory = false;
			if (cascade != 0)
			{
				cascade -= 1;
			}
			Debug.Log("BACK_TO_MAIN_MENU");
			info.SetActive(false);
			mask.SetActive(false);
			enabledMenuButton(true);
		}
		else
		{
			isShop = false;
			isInventory = false;
			if (cascade != 0)
			{
				cascade -= 1;
			}
			Debug.Log("BACK_TO_MAIN_MENU");
			levelMap.SetActive(true);
		}
	}
	
	/// <summary>
	/// Opens the inventory from the main menu; returnFromMenu makes NavigateBack go back to the
	/// main menu.
	/// </summary>
	private void OpenMenuInventory()
	{
		isInventory = true;
		cascade += 1;
		Debug.Log("OPEN_MENU_INVENTORY");
		enabledMenuButton(false);
		returnFromMenu = true;
		info.SetActive(true);
		mask.SetActive(true);
		navigate.SetActive(true);
		inventory.SetActive(true);
		player.SetActive(true);
		_view.setDictionary();
		navigateShopIcon.spriteId = navigateShopIcon.GetSpriteIdByName("UiTabLeft");
		navigateInventoryIcon.spriteId = navigateShopIcon.GetSpriteIdByName("UiTabRightActive");
		navigateShop.enabled = true;
		navigateInventory.enabled = false;
	}

	/// <summary>
	/// Opens the puzzle panel and fills both score labels: the stored high score when a mode is
	/// unlocked, the localized disabled text when it is locked.
	/// </summary>
	private void PuzzleMode()
	{
		info.SetActive(true);
		
		if (PlayerInfo.instance.IsOpenRandom)
		{
			gameMode.SetActive(false);
			puzzle.SetActive(true);
			randomScore.text = PlayerInfo.instance.randomScore.ToString();
			randomScore.color = Color.white;
			randomScore.Commit();	
			// Only this branch, when random is unlocked, sets isPuzzleMode and raises cascade.
			isPuzzleMode = true;
			cascade += 1;
			Debug.Log("OPEN_PUZZLE_MODE");
		}	
		else
		{
			gameMode.SetActive(false);
			puzzle.SetActive(true);

			randomScore.text = Localizator.node["KEY_Disable"].Value;
			randomScore.color = Color.white;
			randomScore.Commit();
		}

		if (PlayerInfo.instance.IsOpenSurvival)
		{
			gameMode.SetActive(false);
			puzzle.SetActive(true);

			survivalScore.text = PlayerInfo.instance.surviveScore.ToString();
			survivalScore.color = Color.white;
			survivalScore.Commit();

		}
		else
		{
			gameMode.SetActive(false);
			puzzle.SetActive(true);

			survivalScore.text = Localizator.node["KEY_Disable"].Value;
			survivalScore.color = Color.white;
			survivalScore.Commit();
		}
	}

	/// <summary>
	/// Same steps as the help button handler in Start.
	/// </summary>
	private void ShowHelp()
	{
		isHelp = true;
		cascade += 1;
		Debug.Log("SHOW_HELP");
		Analytics.SendHelpClicked();
		helpPopup.SetActive(true);
		mask.SetActive(true);
	}

	/// <summary>
	/// Same steps as the closePopup handler but without its check on the shop being open. Update
	/// calls it on Escape when isPopup is set.
	/// </summary>
	private void PopupClose()
	{
		Debug.Log("POPUP_CLOSED - MENUCONTROLLER");
		isPopup = false;
		if (cascade != 0)
		{
			cascade -= 1;
		}
		bonusPopup.SetActive(false);
		UiMenuController.instance.buttonsEnable(true);
		if (OnPopupClosed != null)
		{
			OnPopupClosed();
		}
	}

	/// <summary>
	/// Hides help and the mask together, since help is opened with the mask on.
	/// </summary>
	private void CloseHelp()
	{
		isHelp = false;
		if (cascade != 0)
		{
			cascade -= 1;
		}
		Debug.Log("HIDE_HELP");
		helpPopup.SetActive(false);
		mask.SetActive(false);
	}

	/// <summary>
	/// Checks whether saved progress can be read at all. An exception from levels[0] (empty list,
	/// null list or null entry) resets PlayerInfo and reloads the menu scene.
	/// </summary>
	private void FixReinstallIssue()
	{
		try
		{
			if (PlayerInfo.instance.levels[0].state == LevelState.ePassed)
			{

			}
		}
		catch (Exception)
		{
			InitPlayerInfo();
		}
	}

	/// <summary>
	/// Public so other components can open the shop. It matches the menu shop button, with the
	/// return target set to the main menu.
	/// </summary>
	public void OpenMenuShop()
	{
		isShop = true;
		cascade += 1;
		Debug.Log("OPEN_MENU_SHOP");
		enabledMenuButton(false);
		returnFromMenu = true;
		info.SetActive(true);
		mask.SetActive(true);
		navigate.SetActive(true);
		player.SetActive(true);
		shop.SetActive(true);
		navigateShopIcon.spriteId = navigateShopIcon.GetSpriteIdByName("UiTabLeftActive");
		navigateInventoryIcon.spriteId = navigateShopIcon.GetSpriteIdByName("UiTabRight");
		navigateShop.enabled = false;
		navigateInventory.enabled = true;
		PlayerInfo.instance.coinUpdate();
		ShopController.Instance.OpenBonusShop();
	}

	public void ComposeMail()
	{
	}

	private bool CheckForMailAvailable()
	{
		return true;
	}

	/// <summary>
	/// Shows the wait background until the scene it belongs to is replaced; the start handler calls
	/// it before loading GAME2.
	/// </summary>
	public void ShowWaitBackground()
	{
		waitBackground.SetActive(true);
	}
	
	/// <summary>
	/// isLoadPlist prevents a second download from starting while one is in flight. A successful
	/// response's text overwrites config.xml in the persistent data folder, and ParsePlist then
	/// clears the flag.
	/// </summary>
	private IEnumerator DownloadPlist()
	{
		if (!isLoadPlist)
		{
			isLoadPlist = true;
			WWW www = new WWW("https://googledrive.com/host/FOLDER_ID/sapperconfig.xml");			
			// The coroutine pauses here until the request finishes, so the error check below sees
			// the final result.
			yield return www;
			Debug.Log(www.ToString());
			// Save config, unless the download failed.
			if (www.error == null)
			{
				TextWriter saveFile = new StreamWriter(Application.persistentDataPath + "/config.xml");
				saveFile.Write(www.text);
				saveFile.Close();
			}
			// Runs after success and after failure alike, so the wait background and the campaign
			// and options buttons come back either way.
			this.ParsePlist();
		}
	}

	/// <summary>
	/// A null type does nothing. Otherwise the bonus popup is filled for that type, and
	/// UiMenuController's buttons are disabled until a close runs.
	/// </summary>
	public void showPopup(Type type)
	{
		if (type != null)
		{
			bonusPopup.SetActive(true);
			popupView.fillPopup(type);
			UiMenuController.instance.buttonsEnable(false);
			closePopup.enabled = true;
		}
	}

	/// <summary>
	/// Shows the shop variant of the popup. Both close buttons are enabled.
	/// </summary>
	public void showPopupShop(Type type)
	{
		if (type != null)
		{
			bonusPopupShop.SetActive(true);
			popupViewShop.fillPopup(type);
			UiMenuController.instance.buttonsEnable(false);
			closePopupShop.enabled = true;
			closePopup.enabled = true;
		}
	}

	/// <summary>
	/// Re-enables only campaign and options. The skin and config buttons turned off by the config
	/// handler stay off until enabledMenuButton(true) runs.
	/// </summary>
	private void ParsePlist()
	{
		isLoadPlist = false;
		waitBackground.SetActive(false);
		campaign.enabled = true;
		options.enabled = true;
	}

	/// <summary>
	/// Public close for other components. Unlike PopupClose, it leaves isPopup and cascade
	/// unchanged.
	/// </summary>
	public void ClosePopup()
	{
		Debug.Log("Popup closed");
		bonusPopup.SetActive(false);
		UiMenuController.instance.buttonsEnable(true);
		if (OnPopupClosed != null)
		{
			OnPopupClosed();
		}
	}

	/// <summary>
	/// Forwards the press to OnRedBuyButtonPressed subscribers, if there are any.
	/// </summary>
	void RedBuyButtonPressed()
	{
		if (OnRedBuyButtonPressed != null)
		{
			OnRedBuyButtonPressed();
		}
	}

	/// <summary>
	/// Sets isConfirm, resets cascade to zero and then forwards the press to OnWhiteBuyButonPressed
	/// subscribers, if there are any.
	/// </summary>
	void WhiteBuyButtonPressed()
	{
		isConfirm = true;
		cascade = 0;
		Debug.Log("CONFIRM_YES");
		if (OnWhiteBuyButonPressed != null)
		{
			OnWhiteBuyButonPressed();
		}
	}

	private void setActiveGameMode()
	{
		gameMode.SetActive(true);

		// Progress is shown against a fixed 30; 12 passed levels read "12 / 30".
		campaignProgressText.text = PlayerInfo.instance.GetNumberOfPassedLevels().ToString() + " / 30";
		campaignProgressText.Commit();



		// The puzzle status starts as disabled and turns to enabled if either puzzle mode is
		// unlocked. With random locked and survival unlocked it still reads enabled.
		_isOpenPuzzle.text = Localizator.node["KEY_Disable"].Value;
		_isOpenPuzzle.color = Color.white;
		_isOpenPuzzle.Commit();
		
		if (PlayerInfo.instance.IsOpenRandom)
		{
			RandomModeEnable(true);
			
			_isOpenPuzzle.text = Localizator.node["KEY_Enable"].Value;
			_isOpenPuzzle.color = Color.white;
			_isOpenPuzzle.Commit();

		}
		else
		{
			RandomModeEnable(false);
		}

		if (PlayerInfo.instance.IsOpenSurvival)
		{
			SurvivalModeEnable(true);
			
			_isOpenPuzzle.text = Localizator.node["KEY_Enable"].Value;
			_isOpenPuzzle.color = Color.white;
			_isOpenPuzzle.Commit();
		}
		else
		{
			SurvivalModeEnable(false);
		}
	}
	
	/// <summary>
	/// The sprite is picked by name from the stored sound setting, so it always shows the saved
	/// state.
	/// </summary>
	private void setSoundIcon()
	{
		if (PlayerInfo.instance.isSound == true)
		{
			soundIcon.spriteId = soundIcon.GetSpriteIdByName("UiSoundOn");
		}
		else
		{
			soundIcon.spriteId = soundIcon.GetSpriteIdByName("UiSoundOff");
		}
	}

	private void setMusicIcon()
	{
		if (PlayerInfo.instance.isMusic == true)
		{
			musicIcon.spriteId = musicIcon.GetSpriteIdByName("UiMusicOn");
		}
		else
		{
			musicIcon.spriteId = musicIcon.GetSpriteIdByName("UiMusicOff");
		}
	}

	private void setAchieve(bool enable)
	{
		if (enable)
		{
			// The counter text is rebuilt only when the panel opens. Closing only hides the two
			// objects.
			countText.text = PlayerInfo.instance.getOpenAchiev().ToString() + " / " + PlayerInfo.instance.getAchievCount().ToString();
			countText.Commit();
		}
		achiev.SetActive(enable);
		achievSlide.SetActive(enable);
	}

	/// <summary>
	/// Locks or unlocks all main menu buttons and the player menu in one call, so overlays and the
	/// main menu never take input at the same time.
	/// </summary>
	private void enabledMenuButton(bool enabled)
	{
		playerMenu.SetActive(enabled);
		config.enabled = enabled;
		nextSkinButton.enabled = enabled;
		prevSkinButton.enabled = enabled;
		campaign.enabled = enabled;
		options.enabled = enabled;
		menuShopButton.enabled = enabled;
		menuInventoryButton.enabled = enabled;
	}

	/// <summary>
	/// Reloads the game-center friends list on the leaderboard, then asks PlayerInfo to refresh the
	/// friends data.
	/// </summary>
	public void UpdateGamcenterList()
	{
		gamecenterList.InitGamcenterFriends();
		PlayerInfo.instance.gamecenterFriendsUpdate();
	}
	
	/// <summary>
	/// Writes the survival score when unlocked, or the localized disabled text when locked.
	/// RandomModeEnable does the same for the random score.
	/// </summary>
	public void SurvivalModeEnable(bool isEnable)
	{
		if (isEnable)
		{
			survivalScore.text = PlayerInfo.instance.surviveScore.ToString();
			survivalScore.color = Color.white;
			survivalScore.Commit();
		}
		else
		{
			survivalScore.text = Localizator.node["KEY_Disable"].Value;
			survivalScore.color = Color.white;
			survivalScore.Commit();
		}
	}

	public void RandomModeEnable(bool isEnable)
	{
		if (isEnable)
		{
			randomScore.text = PlayerInfo.instance.randomScore.ToString();
			randomScore.color = Color.white;
			randomScore.Commit();
		}
		else
		{
			randomScore.text = Localizator.node["KEY_Disable"].Value;
			randomScore.color = Color.white;
			randomScore.Commit();
		}
	}

	/// <summary>
	/// Goes back to the plain start button once the global-HP bonus lets the campaign continue.
	/// </summary>
	public void ContinueCampaign()
	{
		startGameButton.gameObject.SetActive(true);
		ContinueButton.gameObject.SetActive(false);
		NewCampaignButton.gameObject.SetActive(false);
	}
	/// <summary>
	/// The static isOverlimit flag sends the call to the second, counted popup and is reset, so the
	/// next call shows the first popup again.
	/// </summary>
	public void ShowOverlimitPopup()
	{
		if (isOverlimit)
		{
			isOverlimit = false;
			ShowOverlimitPopup2();
			return;
		}
		overlimitPopup.SetActive(true);
		UiMenuController.instance.buttonsEnable(false);
		closeOverlimitPopup.enabled = true;
	}
	
	/// <summary>
	/// The only overlimit popup that counts in cascade, so Escape closes it through CloseOverlimit.
	/// </summary>
	public void ShowOverlimitPopup2()
	{
		isOverlimitShow = true;
		cascade += 1;
		Debug.Log("SHOW_OVERLIMIT_2");
		overlimitPopup2.SetActive(true);
		UiMenuController.instance.buttonsEnable(false);
		closeOverlimitPopup2.enabled = true;
	}
	
	/// <summary>
	/// Locks UiMenuController's buttons until the close button hides the popup.
	/// </summary>
	public void ShowSuccessfullBuyPopup()
	{
		successfullBuyPopup.SetActive(true);
		UiMenuController.instance.buttonsEnable(false);
		closeSuccessfullBuyPopup.enabled = true;
	}
	
	public void ReplayComix()
	{
		introComix.SetActive(true);
	}

	public void ClosePuzzleOpenedPopup()
	{
		_puzzleModeOpenedPopup.SetActive(false);
	}
	
	public void setFacebookChecker(bool enable)
	{
		
	}

	/// <summary>
	/// Turns the game-center marker object on or off.
	/// </summary>
	public void setGamecenterChecker(bool enable)
	{
		gamecenterChecker.SetActive(enable);
	}

	/// <summary>
	/// Restores the start button's localized label and icon once global HP is above zero again. At
	/// zero or below it changes nothing.
	/// </summary>
	private void OnHPChanged(PlayerInfo playerInfo)
	{
		if (playerInfo.globalHp > 0)
		{
			startGameButtonText.text = Localizator.node["KEY_StartMission"].Value;
			startGameButtonText.Commit();
			startGameButtonIcon.renderer.enabled = true;
		}
	}
	
	#region SUPERSHOP
	
	/// <summary>
	/// Inspector objects and cameras passed to ConnectReport in Awake.
	/// </summary>
	[SerializeField] 
	private Transform connectPrefab;
	
	[SerializeField] 
	private Transform moneyPrefab;

	[SerializeField] 
	private Camera mainMenuCam;
	
	[SerializeField] 
	private Camera superShopCam;
	
	[SerializeField] 
	private Camera skinCam;
	
	[SerializeField] 
	private Camera shopCam;
	
	[SerializeField] 
	private tk2dTextMesh textMesh;
	
	[SerializeField] 
	private tk2dTextMesh moneyTextMesh;
	
	/// <summary>
	/// Public score texts for the map leaderboard, refreshed each time it opens.
	/// </summary>
	[SerializeField] 
	public tk2dTextMesh randomScoresText;
	
	[SerializeField] 
	public tk2dTextMesh SurvivalText;
	
	/// <summary>
	/// Raises OnSuperShopClosed if anything subscribed.
	/// </summary>
	private void CloseSuperShop()
	{
		if (OnSuperShopClosed != null)
		{
			OnSuperShopClosed();
		}
	}
	
	public event Action OnSuperShopClosed;

	/// <summary>
	/// Removes the hpEvent handler added in Start before the base cleanup runs.
	/// </summary>
	public override void dealloc()
	{
		PlayerInfo.instance.hpEvent -= OnHPChanged;
		base.dealloc();
	}

	/// <summary>
	/// Resets player progress and reloads the menu scene, so the menu starts again from a clean
	/// PlayerInfo.
	/// </summary>
	private void InitPlayerInfo()
	{

		PlayerInfo.instance.init();
		Application.LoadLevel("Menu");
	}
	
	#endregion

	/// <summary>
	/// Opens the leaderboard only when a connection exists; otherwise ConnectReport shows the
	/// no-connect message. Unlike the button handlers, it changes no flags or cascade.
	/// </summary>
	private void OnLeaderBoardButtonClick(tk2dButton sender)
	{
		if (ConnectReport.HasConnection())
		{
				leaderBoardWindow.SetActive(true);
				leaderBoardList.SetActive(true);
		}
		else
		{
			ConnectReport.Show(Localizator.node["KEY_NoConnect"].Value);
		}
	}
	
}
