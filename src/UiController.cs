/*
 * Drives the in-game overlay layer of a Unity scene: the HUD bonus icons, the pause, inventory,
 * popup, danger, help, win and game-over panels, and the keyboard shortcuts. Start caches
 * components, sets the player's starting health by game mode and subscribes to player, controller
 * and sniper events, which OnDestroy removes again. Opening an overlay raises the shared byte
 * counter cascade and sets one of the public is* flags, while closing lowers it. Update reads
 * those flags to pick which overlay Escape or Return acts on, and lets gameplay keys through only
 * when cascade is zero. At level end, winLevel or loseLevel computes scores, coins and
 * achievements, saves progress and sends analytics before the result panel is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UiController : MonoBehaviour
{
    /// <summary>
    /// These public flags record which overlay is showing. Update checks them in a fixed priority
    /// order to decide what Escape and Return do, so each show method that sets one needs a
    /// matching close path that clears it.
    /// </summary>
    public bool isWinStatistic = false;
    public bool isStatistic = false;
    public bool isWinView = false;
    public bool isGameOver = false;
    public bool isConfirm = false;
    public bool isPause = false;
    public bool isHelp = false;
    public bool isTutorial = false;
    public bool isPopup = false;
    public bool isReady = false;
    public bool isQuestion = false;
    public bool isFlag = false;

    /// <summary>
    /// Counts the open overlay layers. Openers add one and closers subtract one only when it is
    /// above zero, because a byte at zero would wrap to 255 and block gameplay input for good.
    /// Update treats zero as "no overlay", where arrows, Z, X and Space are live.
    /// </summary>
    public byte cascade;

    public event Action OnPopupClosed;
    public event Action OnRedBuyButtonPressed;
    public event Action OnWhiteBuyButonPressed;
	
	/// <summary>
	/// Holds star1 to star3 in display order so setStars can light the first N by index; Start
	/// fills it.
	/// </summary>
	private List<tk2dSprite> _stars = new List<tk2dSprite>();
	
	public static UiController Instance { get; private set; }
	
	/// <summary>
	/// All tk2dButtons under gameUI, collected once in Start; every overlay opener disables them as
	/// a group and every closer re-enables them.
	/// </summary>
	public List<tk2dButton> gameButtons { get; private set; }
	
	[SerializeField] private GameObject menuUI;
	[SerializeField] private GameObject gameUI;
	[SerializeField] private GameObject pauseUI;
	[SerializeField] public GameObject inventoryUI;
	[SerializeField] private GameObject gameOverUI;
	[SerializeField] private GameObject winUI;
	[SerializeField] private GameObject popupUI;
	[SerializeField] private GameObject dangerUI;
	[SerializeField] private GameObject idlePlayerGo;
	[SerializeField] private GameObject dancingPlayerGo;
	[SerializeField] private GameObject heal;
	[SerializeField] private tk2dTextMesh healCountLabel;
	[SerializeField] private GameObject stinger;
	[SerializeField] private tk2dTextMesh stingerCountLabel;
	[SerializeField] private GameObject sniper;
	[SerializeField] private GameObject blende;
	[SerializeField] public GameObject activeBlendeSprite;
	[SerializeField] private tk2dTextMesh blendeCountLabel;
    [SerializeField] private GameObject levelNumber;
    [SerializeField] private GameObject info;
    [SerializeField] private GameObject timer;
	
	[SerializeField] private GameObject complete;
	[SerializeField] private tk2dButton closeComplete;
	[SerializeField] private tk2dTextMesh completeText;
	
	[SerializeField] private tk2dButton soundButton;
	[SerializeField] private tk2dButton musicButton;
	[SerializeField] private tk2dSprite soundIcon;
	[SerializeField] private tk2dSprite musicIcon;
	
    [SerializeField] private tk2dSprite mainFlag;
    [SerializeField] private tk2dSprite childFlag;

    [SerializeField] private tk2dTextMesh levelNumberText;

    [SerializeField] private tk2dTextMesh pauseTimer;
    [SerializeField] private tk2dTextMesh winTimer;
    [SerializeField] private tk2dTextMesh overTimer;

    [SerializeField] private tk2dTextMesh pauseScore;

    [SerializeField] private tk2dTextMesh pauseLevelNumber;
	
	[SerializeField] private tk2dSprite star1;
	[SerializeField] private tk2dSprite star2;
	[SerializeField] private tk2dSprite star3;

    [SerializeField] private GameObject pauseMenuRastartButton;

	[SerializeField] private AchievementPopupView achievementPopup;
    [SerializeField] private AchievementPopupView cantEarnMoneyPopup;

    [SerializeField] private GameObject helpPopup;

	/// <summary>
	/// Collects arrow presses until any arrow is released, then is sent as one move and reset to
	/// zero.
	/// </summary>
	private Vector2 moveDir = new Vector2(0,0);
	
	
	private PlayerController playerController;
	private InventoryView inventoryView;
	private PopupView popupView;
	
	
	private tk2dSprite healSprite;
	private tk2dSprite stingerSprite;
	
	private tk2dButton healButton;
	private tk2dButton stingerButton;

	/// <summary>
	/// Seconds left for the sniper icon; OnSniperChanged sets it and Update counts it down by frame
	/// time.
	/// </summary>
	private float sniperTimeExistence;
	/// <summary>
	/// Makes OnDanger show the danger panel only once until the IsShowDanger property resets it.
	/// </summary>
	private bool isShowDanger = false;
    /// <summary>
    /// Must be set before calculateEndLevelScore runs, because only a win adds the time score;
    /// winLevel and loseLevel set it first for that reason.
    /// </summary>
    private bool isWin = false;
	
	private Player player;

    void Start()
    {
        // Update returns at once while this is false, so no key handling or sniper icon update
        // happens until it is set elsewhere.
        isReady = false;
        // The singleton is assigned here and not in Awake, so other objects reading Instance
        // before this Start runs get null.
        Instance = this;

        _stars.Add(star1);
        _stars.Add(star2);
        _stars.Add(star3);

        popupView = popupUI.GetComponent<PopupView>();
        inventoryView = FindObjectOfType(typeof(InventoryView)) as InventoryView;
        playerController = FindObjectOfType(typeof(PlayerController)) as PlayerController;

        gameButtons = new List<tk2dButton>(gameUI.GetComponentsInChildren<tk2dButton>());
        player = GameFacade.instance.player;

        // In campaign the zone adds health: with startHealh 3 and zone 2, addetBonus is 1 and the
        // player starts at 4 of 4. Random and other modes use startHealh unchanged.
        int startHp = GameOptionInfo.instance.startHealh;
        int addetBonus = PlayerInfo.instance.zone - 1;
        if (PlayerInfo.instance.gameMode == GameMode.eCampaign)
        {
            timer.SetActive(true);
            pauseLevelNumber.text = Localizator.node["KEY_LEVEL"].Value + (PlayerInfo.instance.currentLevel + 1);
            player.maxHp = startHp + addetBonus;
            player.heal(startHp + addetBonus);
        }
        else if (PlayerInfo.instance.gameMode == GameMode.eRandom)
        {
            timer.SetActive(true);
            pauseLevelNumber.text = string.Empty;
            player.maxHp = startHp;
            player.heal(startHp);
        }
        else
        {
            pauseLevelNumber.text = string.Empty;
            player.maxHp = startHp;
            player.heal(startHp);
        }
        pauseLevelNumber.Commit();
		
		healButton = heal.GetComponent<tk2dButton>();
		stingerButton = stinger.GetComponent<tk2dButton>();
		
		healSprite = heal.GetComponent<tk2dSprite>();
		stingerSprite = stinger.GetComponent<tk2dSprite>();
		
        // Every overlay starts hidden so a scene saved with a panel active still opens on the
        // plain game view.
        enableAll(pauseUI, false);
        enableAll(inventoryUI, false);
        enableAll(gameOverUI, false);
        enableAll(winUI, false);
        enableAll(popupUI, false);
		enableAll(dangerUI, false);

        // Init Ui icons
        if (player.containBonus(typeof (HealthBonus)))
        {
            healCountLabel.gameObject.SetActive(true);
            healCountLabel.text = PlayerInfo.instance.getBonus(BonusType.eHealth).GetCount().ToString();
            healCountLabel.Commit();
        }
        else
        {
            healCountLabel.gameObject.SetActive(false);
        }

        if (player.containBonus(typeof (BlendeBonus)))
        {
            blendeCountLabel.text = PlayerInfo.instance.getBonus(BonusType.eBlende).GetCount().ToString();
            blendeCountLabel.Commit();
        }

        if (player.containBonus(typeof (StingerBonus)))
        {
            stingerCountLabel.text = PlayerInfo.instance.getBonus(BonusType.eStinger).GetCount().ToString();
            stingerCountLabel.Commit();
        }

        if (player.containBonus(typeof (BlendeBonus)))
        {
            blende.SetActive(true);
        }

        //action registers
        player.changeCurrentHpEvent += OnCurrentHpChanged;
        player.bonusEvent += OnBonus;
        playerController.changePlaneState += OnPlaneChanged;
        playerController.bonusUpEvent += OnBonusUp;
        playerController.SpecialBonusUpEvent += OnSpecialBonusUp;
        playerController.dangerEvent += OnDanger;
		Sniper.instance.changeSniperEvent += OnSniperChanged;
		
		// Sound and music toggles flip the saved setting, save it right away, then redraw the icon
		// from the new value.
		soundButton.ButtonPressedEvent += delegate(tk2dButton a)
			{
				PlayerInfo.instance.isSound =!PlayerInfo.instance.isSound;
				PlayerInfo.instance.Save();
				setSoundIcon();
			};
		
		musicButton.ButtonPressedEvent += delegate(tk2dButton a)
			{
				PlayerInfo.instance.isMusic =!PlayerInfo.instance.isMusic;
				PlayerInfo.instance.Save();
				setMusicIcon();
			};
		
		// Closing the zone-complete banner from showWinView swaps it for the dancing player that
		// ordinary wins show at once.
		closeComplete.ButtonPressedEvent += delegate(tk2dButton a)
			{
				complete.SetActive(false);
				dancingPlayerGo.SetActive(true);
			};
    }

    /// <summary>
    /// Shows the heal button only while hp is below maxHp. Without a HealthBonus it shows the
    /// sprite name plus "BW", yet the button stays enabled; HealButton then does nothing when
    /// pressed.
    /// </summary>
    private void OnCurrentHpChanged(float hpValue)
    {
        if (hpValue < player.maxHp)
        {
            enableSingle(heal, true);

            if (player.containBonus(typeof (HealthBonus)))
            {
                healSprite.spriteId = healSprite.GetSpriteIdByName(InventoryBuilder.instance.getSpriteName(typeof (HealthBonus)));
				healButton.enabled = true;
            }
            else
            {
                healSprite.spriteId = healSprite.GetSpriteIdByName(InventoryBuilder.instance.getSpriteName(typeof (HealthBonus)) + "BW");
				healButton.enabled = true;
            }
        }
        else
        {
			enableSingle(heal, false);
        }
    }
	
	/// <summary>
	/// Runs whenever the player's bonuses change and redraws the blende, heal and stinger counts
	/// from the inventory. Blende and heal hide when none are left, while the stinger label keeps
	/// its last text here.
	/// </summary>
	private void OnBonus()
	{
        if (player.containBonus(typeof (BlendeBonus)))
        {
			blende.SetActive(true);
            blendeCountLabel.text = player.inventory.getBonusCount(typeof (BlendeBonus)).ToString();
            blendeCountLabel.Commit();
        }
        else
        {
			blende.SetActive(false);
        }
		
		if (player.containBonus(typeof (HealthBonus)))
        {
			healCountLabel.gameObject.SetActive(true);
            healCountLabel.text = player.inventory.getBonusCount(typeof (HealthBonus)).ToString();
            healCountLabel.Commit();
        }
        else
        {
            healCountLabel.gameObject.SetActive(false);
        }
		
		if (player.containBonus(typeof (StingerBonus)))
        {
            stingerCountLabel.text = player.inventory.getBonusCount(typeof (StingerBonus)).ToString();
            stingerCountLabel.Commit();
        }
	}
	
	/// <summary>
	/// isAtack true shows the stinger control. With a StingerBonus it gets the normal sprite, its
	/// count and an active button; without one it gets the "BW" sprite, no count and a disabled
	/// button.
	/// </summary>
	private void OnPlaneChanged(bool isAtack)
	{
		if (isAtack)
        {
			enableSingle(stinger, true);
			
            if (player.containBonus(typeof (StingerBonus)))
            {
                stingerSprite.spriteId = healSprite.GetSpriteIdByName(InventoryBuilder.instance.getSpriteName(typeof (StingerBonus)));
				stingerCountLabel.gameObject.SetActive(true);
				stingerButton.enabled = true;
            }
            else
            {
                stingerSprite.spriteId = healSprite.GetSpriteIdByName(InventoryBuilder.instance.getSpriteName(typeof (StingerBonus)) + "BW");
                stingerCountLabel.gameObject.SetActive(false);
				stingerButton.enabled = false;
            }
        }
        else
        {
			enableSingle(stinger, false);
        }
	}

	private void OnSniperChanged()
	{
		// The icon stays visible for three seconds after the last change; a repeat event restarts
		// the full three seconds.
		sniperTimeExistence = 3f;
	}

    /// <summary>
    /// Pauses the game and disables game buttons while a bonus popup for the picked-up type is
    /// shown; ClosePopup undoes both.
    /// </summary>
    private void OnBonusUp(Type type)
    {
        enableButtons(gameButtons, false);
        enableAll(popupUI, true);
        popupView.fillPopup(type);
        GameFacade.instance.model.PauseGame(true);
    }

    /// <summary>
    /// Same flow as OnBonusUp, but the popup is filled from an integer special-bonus id.
    /// </summary>
    private void OnSpecialBonusUp(int type)
    {
        enableButtons(gameButtons, false);
        enableAll(popupUI, true);
        popupView.fillSpecialPopup(type);
        GameFacade.instance.model.PauseGame(true);
    }

    /// <summary>
    /// Danger pauses the game once per isShowDanger reset; CloseDanger hides the panel and resumes
    /// play.
    /// </summary>
    private void OnDanger()
    {
        if (!isShowDanger)
        {
            isShowDanger = true;
            enableButtons(gameButtons, false);
            enableAll(dangerUI, true);
            GameFacade.instance.model.PauseGame(true);
        }
    }

	// Update is called once per frame
	void Update()
	{
        if (!isReady)
        {
            return;
        }

		// Counts down by frame time: with 3 seconds at 60 fps the icon lasts about 180 frames,
		// then it is hidden every frame until the next sniper event.
		if (sniperTimeExistence > 0)
		{
			enableSingle(sniper, true);
			sniperTimeExistence -= Time.deltaTime;
		}
		else
		{
			enableSingle(sniper, false);
		}
		
		if (Input.GetKeyDown (KeyCode.Escape))
		{
            // With overlays open, Escape closes only the highest-priority one: tutorial, popup,
            // inventory, help, pause without a confirmation, confirmation, win statistics,
            // statistics, then game over, which goes to the main menu. With none open, Escape
            // opens pause.
            if (cascade > 0)
            {
                if (isTutorial)
                {
                    TutorialPopup.instance.StartCoroutine(TutorialPopup.instance.Hide());
                }
                else if (isPopup)
                {
                    ClosePopup();
                }
                else if (UIGamePanel.Instance.isInventory)
                {
                    InventoryResumeButton();
                }
                else if (isHelp)
                {
                    HideHelpPopup();
                }
                else if (isPause & !isConfirm)
                {
                    PauseResumeButton();
                }
                else if (isConfirm)
                {
                    ConfirmationPopupView.Instance.Decline2();
                }
                else if (isWinStatistic)
                {
                    WinView.instance.CloseStatistic();
                }
                else if (isStatistic)
                {
                    GameOverView.instance.CloseStatistic();
                }
                else if (isGameOver)
                {
                    GameOverView.instance.MainMenu();
                }
            }
            else
            {
                MainPauseButton();
            }
		}
        else if (Input.GetKeyDown(KeyCode.Return))
        {
            if (isConfirm)
            {
                ConfirmationPopupView.Instance.Confirm2();
            }
            else if (isGameOver)
            {
                GameOverView.instance.RestartLevelClicked();
            }
            else if (isWinView)
            {
                WinView.NextLevel();
            }
        }

        // Once the level is complete, only Escape and Return keep working; the inventory and
        // movement keys below are skipped.
        if (PlayerController.Instance.isComplete)
        {
            return;
        }

        // A opens the bag from the plain game view (cascade 0) and closes it when the inventory is
        // the only layer (cascade 1); deeper stacks ignore it.
        if (Input.GetKeyDown(KeyCode.A))
        {
            if (cascade > 1)
            {
                return;
            }
            if (!UIGamePanel.Instance.isInventory)
            {
                if (cascade == 0)
                {
                    UIGamePanel.Instance.MainBagButton();
                }
            }
            else if (cascade == 1)
            {
                InventoryResumeButton();
            }
        }
        if (Input.anyKeyDown)
        {
            Debug.Log(cascade);
        }
        // Any open overlay blocks movement, question, flag and scanner keys.
        if (cascade != 0)
        {
            return;
        }
		// Presses in different frames add up: holding Up and then pressing Right sets moveDir to
		// (1, 1) before any key is released.
		if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
		{
			if (Input.GetKeyDown (KeyCode.UpArrow))
			{
				moveDir.y = 1;
			}
			if (Input.GetKeyDown (KeyCode.DownArrow))
			{
				moveDir.y = -1;
			}
			if (Input.GetKeyDown (KeyCode.LeftArrow))
			{
				moveDir.x = -1;
			}
			if (Input.GetKeyDown (KeyCode.RightArrow))
			{
				moveDir.x = 1;
			}
            // Starting a move cancels any pending question or flag placement mode.
            if (isQuestion)
            {
                UIGamePanel.Instance.HideQuestionSetting();
            }
            if (isFlag)
            {
                UIGamePanel.Instance.HideFlagSetting();
            }
		}
		
		// Releasing any arrow sends the gathered direction once, unless the player is still
		// moving; the direction is cleared either way, so a press made during a move is lost.
		if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow))
		{
            if (!PlayerController.Instance._isMoving)
            {
                PlayerController.Instance.moveUp(moveDir);
            }
            moveDir.y = 0;
            moveDir.x = 0;
		}
        if (Input.GetKeyDown(KeyCode.Z))
        {
            UIGamePanel.Instance.QuestionButton();
        }
        if (Input.GetKeyDown(KeyCode.X))
        {
            UIGamePanel.Instance.MainFlagButton();
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            UIGamePanel.Instance.ScannerButtonClicked();
        }
	}
	
	/// <summary>
	/// Opens pause as a new cascade layer, pauses the model and fills the score and elapsed time
	/// shown on the panel at this moment.
	/// </summary>
	private void MainPauseButton()
	{
        isPause = true;
        cascade += 1;
        Debug.Log("SHOW_PAUSE");
        idlePlayerGo.SetActive(true);
        enableAll(pauseUI, true);
		enableButtons(gameButtons, false);
        setRestartButton();
        setMusicIcon();
        setSoundIcon();
        GameFacade.instance.model.PauseGame(true);
        pauseScore.text = Localizator.node["KEY_SCORE"].Value + GameFacade.instance.player.getPauseScore();
        pauseScore.Commit();
        pauseTimer.text = UiBuilder.instance.timeFormat(GameFacade.instance.model.getTime());
        pauseTimer.Commit();
	}

    /// <summary>
    /// Each listed mode gets a white, enabled restart button; a mode not listed leaves the button
    /// as it was.
    /// </summary>
    private void setRestartButton()
    {
        switch (PlayerInfo.instance.gameMode)
        {
            case GameMode.eCampaign:
                pauseMenuRastartButton.GetComponent<tk2dSprite>().color = Color.white;
                pauseMenuRastartButton.GetComponent<tk2dButton>().enabled = true;
                break;
            case GameMode.eRandom:
                pauseMenuRastartButton.GetComponent<tk2dSprite>().color = Color.white;
                pauseMenuRastartButton.GetComponent<tk2dButton>().enabled = true;
                break;
            case GameMode.eSurvival:
                pauseMenuRastartButton.GetComponent<tk2dSprite>().color = Color.white;
                pauseMenuRastartButton.GetComponent<tk2dButton>().enabled = true;
                break;
        }
    }

    /// <summary>
    /// Both placement buttons turn on flag mode and the highlight; isQuestion tells UiModel whether
    /// a question mark or a flag will be placed.
    /// </summary>
    private void MainFlagButton()
    {
        UiModel.instance.isFlagButton = true;
        UiModel.instance.isQuestion = false;
        UiModel.instance.setBacklight(true);   
    }

    public void QuestionButton()
    {
        UiModel.instance.isFlagButton = true;
        UiModel.instance.isQuestion = true;
        UiModel.instance.setBacklight(true);
    }

    /// <summary>
    /// Shows the bag contents and pauses, but does not touch cascade or UIGamePanel.isInventory;
    /// those are handled by the UIGamePanel path that Update uses.
    /// </summary>
    private void MainBagButton()
    {
        enableAll(inventoryUI, true);
        enableButtons(gameButtons, false);
        inventoryView.setDictionary(GameFacade.instance.player.inventory.bag);
        GameFacade.instance.model.PauseGame(true);
    }
	
	/// <summary>
	/// Closes pause, re-enables game buttons and resumes the model; StartClickChecker is called
	/// each time play resumes from this class.
	/// </summary>
	private void PauseResumeButton()
	{
        isPause = false;
        if (cascade != 0)
        {
            cascade -= 1;
        }
        Debug.Log("HIDE_PAUSE");
        idlePlayerGo.SetActive(false);
        enableAll(pauseUI, false);
		enableButtons(gameButtons, true);
        GameFacade.instance.model.PauseGame(false);
        UIGamePanel.Instance.StartClickChecker();
	}
	
	/// <summary>
	/// Adds a layer for the confirmation dialog and saves progress before asking; RestartLevel runs
	/// only if the player confirms.
	/// </summary>
	private void PauseRestartButton()
	{
        isConfirm = true;
        cascade += 1;
        Debug.Log("RESTART");
        PlayerInfo.instance.Save();
		ConfirmationPopupView.Instance.Show(RestartLevel, "RestartLevel");
	}

    /// <summary>
    /// Campaign restarts need global hp above zero; otherwise a popup offering a GlobalHpBonus is
    /// shown in place of loading the scene. Random and survival keep their mode and reload.
    /// </summary>
    private void RestartLevel()
    {
        UiBuilder.instance.OnWaitBack("UICamera");
        switch (PlayerInfo.instance.gameMode)
        {
            case GameMode.eCampaign:
                if(PlayerInfo.instance.globalHp > 0)
                {
                    Application.LoadLevel("Game2");
                }
                else
                {
                    UIManager.Instance.BonusPopup.Show(new GlobalHpBonus());
                }
                break;
            case GameMode.eRandom:
                PlayerInfo.instance.gameMode = GameMode.eRandom;
                Application.LoadLevel("GAME2");
                break;
            case GameMode.eSurvival:
                PlayerInfo.instance.gameMode = GameMode.eSurvival;
                Application.LoadLevel("GAME2");
                break;
        }
    }
    
	/// <summary>
	/// Switches from pause to inventory without changing cascade, so the pause layer's count is
	/// reused for the inventory and the game stays paused; InventoryResumeButton later removes that
	/// layer.
	/// </summary>
	private void PauseInventoryButton()
	{
        isPause = false;
        UIGamePanel.Instance.isInventory = true;
        Debug.Log("HIDE_PAUSE_OPEN_INVENTORY");
        levelNumber.SetActive(false);
        idlePlayerGo.SetActive(false);
		enableAll(pauseUI, false);
		enableAll(inventoryUI, true);
		inventoryView.setDictionary(GameFacade.instance.player.inventory.bag);
	}
	
	/// <summary>
	/// Does nothing without a HealthBonus. Otherwise it adds one achievement step, plays the sound,
	/// uses one bonus and heals by firstAidHealing, which fires the hp and bonus events that redraw
	/// the HUD.
	/// </summary>
	private void HealButton()
	{
		Player player = GameFacade.instance.player;
        UIGamePanel.Instance.StartClickChecker();
		if (player.containBonus(typeof (HealthBonus)))
		{
            PlayerInfo.instance.addAchievProgress(AchievementType.eDesertFox, 1);
			SoundController.instance.playSound("Heal", false);
			player.deleteBonus(typeof (HealthBonus));
            player.heal(GameOptionInfo.instance.firstAidHealing);
        }
	}
	
	/// <summary>
	/// The stinger attack starts only from the idle state, so presses during other states are
	/// dropped.
	/// </summary>
	private void StingerButton()
	{
        UIGamePanel.Instance.StartClickChecker();
		if (playerController.isIdleState())
		{
            playerController.changeState(new StingerAtackState(playerController), false);
		}
	}
	
	/// <summary>
	/// After confirmation, clears GameConstants.isConfig and loads the menu scene; declining leaves
	/// the game paused under pause.
	/// </summary>
	private void PauseMainMenu()
	{
        isConfirm = true;
        cascade += 1;
        Debug.Log("MAIN_MENU");
        PlayerInfo.instance.Save();
        ConfirmationPopupView.Instance.Show(()=>
            {
                GameConstants.isConfig = false;
                Application.LoadLevel ("Menu");
            },"MainMenu");
	}

	/// <summary>
	/// Removes one layer, clears the inventory flag, hides the panel and resumes play, whichever
	/// path opened the inventory.
	/// </summary>
	public void InventoryResumeButton()
	{
        Debug.Log("RESUME");
		if (Instance.cascade != 0)
        {
            Instance.cascade -= 1;
        }
		UIGamePanel.Instance.isInventory = false;
        UIGamePanel.Instance.StartClickChecker();
		enableAll(inventoryUI, false);
		enableButtons(gameButtons, true);
        GameFacade.instance.model.PauseGame(false);
	}

    /// <summary>
    /// Lowers cascade and clears isPopup before the shop check, so with the shop open the popup
    /// panel stays visible but no longer counts as a layer. The game resumes only when the
    /// inventory is not also showing.
    /// </summary>
    public void ClosePopup()
    {
        isPopup = false;
        if (Instance.cascade != 0)
        {
            Instance.cascade -= 1;
        }
        Debug.Log("HIDE_POPUP");
        if(UIManager.isShopOpened)
        {
            return;
        }

        UIGamePanel.Instance.StartClickChecker();
        enableAll(popupUI, false);
        if (!inventoryUI.activeSelf)
        {
            GameFacade.instance.model.PauseGame(false);
            enableButtons(gameButtons, true);
        }
        if (OnPopupClosed != null)
        {
            OnPopupClosed();
        }
    }
	
	/// <summary>
	/// Both buy handlers just pass the press on to subscribers and do nothing when no one has
	/// subscribed.
	/// </summary>
	private void RedBuyButtonPressed()
	{
        if(OnRedBuyButtonPressed != null)
            OnRedBuyButtonPressed();
	}
	
	private void WhiteBuyButtonPressed()
	{
        if(OnWhiteBuyButonPressed != null)
		    OnWhiteBuyButonPressed();
	}

    private void SuperShopClosePressed()
    {
        UIManager.Instance.HideSuperShop();
    }
	
    /// <summary>
    /// Does not reset isShowDanger, so the danger panel will not show again until IsShowDanger is
    /// set to false.
    /// </summary>
    void CloseDanger()
    {
        enableAll(dangerUI, false);
        enableButtons(gameButtons, true);
        GameFacade.instance.model.PauseGame(false);
	}
	
	/// <summary>
	/// Toggles blende aim mode only while idle; the highlight sprite mirrors UiModel's flag.
	/// </summary>
	private void BlendeButton()
	{
		if (!PlayerController.Instance.isIdleState())
			return;
        UIGamePanel.Instance.StartClickChecker();
		UiModel.instance.isBlendeButton = !UiModel.instance.isBlendeButton;
		activeBlendeSprite.SetActive(UiModel.instance.isBlendeButton);
	}
	
	public void showTutorialPopup(TutorialType type)
	{
	}
	
	/// <summary>
	/// The active-panel check stops a second call from adding another layer, decrementing global hp
	/// again or recounting scores. loseLevel runs after pausing and before the level number is
	/// written.
	/// </summary>
	public void showGameOverView()
	{
        if (!gameOverUI.activeSelf)
        {
            isGameOver = true;
            cascade++;
            Debug.Log("SHOW_GAME_OVER");
            timer.SetActive(false);
            info.SetActive(false);
            levelNumber.SetActive(true);
            // Game over centres the level number; showWinView puts it slightly left at x -0.16.
            levelNumber.transform.localPosition = new Vector3(0.0f, 0.75f, 4f);
            overTimer.text = UiBuilder.instance.timeFormat(GameFacade.instance.model.getTime());
            overTimer.Commit();
            GameFacade.instance.model.PauseGame(true);
            enableButtons(gameButtons, false);
            enableAll(gameOverUI, true);
            Debug.Log("2");
            loseLevel();
            // currentLevel is zero-based, so index 4 is shown as level 5.
            levelNumberText.text = (PlayerInfo.instance.currentLevel + 1).ToString();
            levelNumberText.Commit();
            if (PlayerInfo.instance.gameMode == GameMode.eRandom || PlayerInfo.instance.gameMode == GameMode.eSurvival)
            {
                levelNumber.SetActive(false);
            }

            // The music stops on a loss; the player's music setting is kept.
            Music.Instance.ChangeTrack(null);
            SoundController.instance.playSound("Lose", true);
            SoundController.instance.playSound("BorisHa", true);
        }
	}
	
	/// <summary>
	/// winLevel runs first so scores, stars and coins are final before the win panel and its timer
	/// are shown.
	/// </summary>
	public void showWinView()
	{
        if (!winUI.activeSelf)
        {
            isWinView = true;
            cascade++;
            winLevel();
            timer.SetActive(false);
            // Campaign indices 10, 20 and 29 (shown as levels 11, 21 and 30) get a completion
            // banner with its own text and scale; other wins show the dancing player.
            if (PlayerInfo.instance.currentLevel == 10 && PlayerInfo.instance.gameMode == GameMode.eCampaign)
            {
                SoundController.instance.playSound("CampaignComplete", false);
                complete.SetActive(true);
                completeText.text = Localizator.node["KEY_YouFinishedZone1"].Value;
                completeText.scale = new Vector3(0.8f,0.8f,0.8f);
                completeText.Commit();
                idlePlayerGo.SetActive(false);
            }
            else if (PlayerInfo.instance.currentLevel == 20 && PlayerInfo.instance.gameMode == GameMode.eCampaign)
            {
                SoundController.instance.playSound("CampaignComplete", false);
                complete.SetActive(true);
                completeText.text = Localizator.node["KEY_YouFinishedZone2"].Value;
                completeText.scale = new Vector3(0.8f,0.8f,0.8f);
                completeText.Commit();
                idlePlayerGo.SetActive(false);
            }
            else if (PlayerInfo.instance.currentLevel == 29 && PlayerInfo.instance.gameMode == GameMode.eCampaign)
            {
                SoundController.instance.playSound("CampaignComplete", false);
                complete.SetActive(true);
                completeText.text = Localizator.node["KEY_YouFinishedTheCampaign"].Value;
                completeText.scale = new Vector3(0.5f,0.5f,0.5f);
                completeText.Commit();
                idlePlayerGo.SetActive(false);
            }
            else
            {
                dancingPlayerGo.SetActive(true);
            }
            info.SetActive(false);
            levelNumber.SetActive(true);
			levelNumber.transform.localPosition = new Vector3(-0.16f,0.75f,4f);
            winTimer.text = UiBuilder.instance.timeFormat(GameFacade.instance.model.getTime());
            winTimer.Commit();
            GameFacade.instance.model.PauseGame(true);
            enableButtons(gameButtons, false);
            enableAll(winUI, true);
            Music.Instance.ChangeTrack("Win2");
            levelNumberText.text = (PlayerInfo.instance.currentLevel + 1).ToString();
            levelNumberText.Commit();
            // Only random mode hides the level number on a win, while game over hides it for
            // random and survival.
            if (PlayerInfo.instance.gameMode == GameMode.eRandom)
            {
                levelNumber.SetActive(false);
            }
        }
	}
	
	public void showSniperIcon(bool enabled)
    {
        enableSingle(sniper,enabled);
    }

    public void enableAll(GameObject go, bool isEnable)
    {
        go.SetActive(isEnable);
    }

    private void enableSingle(GameObject go, bool isEnable)
    {
        go.SetActive(isEnable);
    }

    /// <summary>
    /// Sets enabled on each button but leaves its GameObject active, so the buttons stay visible
    /// while they ignore input.
    /// </summary>
    public void enableButtons(List<tk2dButton> buttons, bool isEnable)
    {
        foreach (tk2dButton button in buttons)
        {
            button.enabled = isEnable;
        }
    }

    /// <summary>
    /// A null type is ignored. Unlike OnBonusUp, this neither pauses the game nor changes cascade.
    /// </summary>
    public void showPopup(Type type)
    {
        if ( type != null)
        {
            enableButtons(gameButtons, false);
            enableAll(popupUI, true);
            popupView.fillPopup(type);
        }
    }

    public void enableGameUI(bool enable)
    {
        gameUI.SetActive(enable);
    }

    /// <summary>
    /// Campaign losses cost one global hp; at zero or below the level number is hidden, matching
    /// RestartLevel's refusal to reload. Survival and random compute their own scores, random
    /// stores the total as randomScore, then all modes award coins, save and report.
    /// </summary>
    private void loseLevel()
    {
        isWin = false;
        if (PlayerInfo.instance.gameMode == GameMode.eCampaign)
        {
            PlayerInfo.instance.globalHp--;
            if (PlayerInfo.instance.globalHp <= 0)
            {
                levelNumber.SetActive(false);
            }
            calculateEndLevelScore();
            calculateCollectorAchiev();
        }
        else if (PlayerInfo.instance.gameMode == GameMode.eSurvival)
        {
            Debug.Log("3");
            calculateSurviveScore();
        }
        else if (PlayerInfo.instance.gameMode == GameMode.eRandom)
        {
            calculateRandomScore();
            PlayerInfo.instance.randomScore = GameFacade.instance.player.getTotalScore();
        }
        calculateCoins();
        PlayerInfo.instance.Save();
        Analytics.SendEndLevelAnalytics();
    }

    /// <summary>
    /// Score must be computed before stars and coins, because calculateCoins divides the final
    /// total. Random mode keeps and reports only a higher total; campaign stores score and stars
    /// only when they are at least the saved values, and time always.
    /// </summary>
    private void winLevel()
    {
        isWin = true;
        calculateEndLevelScore();
        setStars();
        calculateCollectorAchiev();
        calculateCoins();
        if (PlayerInfo.instance.gameMode == GameMode.eRandom)
        {
            if (PlayerInfo.instance.randomScore < GameFacade.instance.player.getTotalScore())
            {
                PlayerInfo.instance.randomScore = GameFacade.instance.player.getTotalScore();
                App.AppFacade.instance.ReportScoreGamecenter(PlayerInfo.instance.randomScore, "YOUR_LEADERBOARD_ID_RANDOM");
            }
        }
        else if (PlayerInfo.instance.gameMode == GameMode.eCampaign)
        {
            if (PlayerInfo.instance.getCurrentScore() <= GameFacade.instance.player.getTotalScore())
            {
                PlayerInfo.instance.setScore(GameFacade.instance.player.getTotalScore());
            }
            PlayerInfo.instance.setTime(GameFacade.instance.model.getTime());
            if (PlayerInfo.instance.GetStarsForCurrentLevel() <= GameFacade.instance.player.stars)
            {
                PlayerInfo.instance.setStars(GameFacade.instance.player.stars);
            }

            // The hero achievement moves only on a first clear, set to lastComplete + 2 as
            // progress.
            if (!PlayerInfo.instance.IsLevelPassed())
            {
                PlayerInfo.instance.setAchievProgress(AchievementType.eHero, PlayerInfo.instance.lastComplete + 2);
            }
            App.AppFacade.instance.ReportScoreGamecenter(PlayerInfo.instance.TotalCampaignScore(), "YOUR_LEADERBOARD_ID_CAMPAIGN");
        }
        Analytics.LevelCompleted = true;
        Analytics.SendEndLevelAnalytics();
    }

    /// <summary>
    /// Adds inventory and field scores to the player's total, stores it as surviveScore and reports
    /// it to the survival leaderboard.
    /// </summary>
    private void calculateSurviveScore()
    {
Debug.Log("!!!!!!!! ---------------------- !!!!!!!!!!!!!!!!!!");
        GameFacade.instance.player.calculateInventoryScore();
         Debug.Log("4 - FLAG"); 
        GameObject.Find("__GameController").GetComponent<GameFactory>().calculateScore();
        Debug.Log("5_1");
        PlayerInfo.instance.surviveScore = GameFacade.instance.player.getTotalScore();
        App.AppFacade.instance.ReportScoreGamecenter(PlayerInfo.instance.surviveScore, "YOUR_LEADERBOARD_ID_SURVIVAL");

    }

    private void calculateRandomScore()
    {
        GameFacade.instance.player.calculateInventoryScore();
        GameObject.Find("__GameController").GetComponent<GameFactory>().calculateScore();
    }

    /// <summary>
    /// Campaign scores flags through the field; other modes use the GameFactory on
    /// "__GameController". Inventory and hp scores are added for every end, the time score only
    /// when isWin is true.
    /// </summary>
    private void calculateEndLevelScore()
    {

        float time = GameFacade.instance.model.getTime();

        if (PlayerInfo.instance.gameMode == GameMode.eCampaign)
        {
            GameFacade.instance.field.checkFlagScore();
            
        }
        else
        {
            Debug.Log("4_1 - FLAG");
            GameObject.Find("__GameController").GetComponent<GameFactory>().calculateScore();
        }

        GameFacade.instance.player.calculateInventoryScore();
        if (isWin)
        {
            GameFacade.instance.field.calculateTimeScore(time);
        }

        GameFacade.instance.player.calculateHpScore();
    }

    /// <summary>
    /// A campaign level that was already passed gives no coins. Otherwise one coin per full 100
    /// points: 1250 gives 12, and a negative total like -250 gives -2, which Max raises to 0. Coins
    /// found during play are added to the miser achievement and scored separately.
    /// </summary>
    private void calculateCoins()
    {
        if (PlayerInfo.instance.IsLevelPassed() && PlayerInfo.instance.gameMode == GameMode.eCampaign)
        {
            return;
        }

        int totalScore = GameFacade.instance.player.getTotalScore();
        int coins = Mathf.Max(0, totalScore / 100);
        Analytics.CoinsEarnedInLevel = coins;
        GameFacade.instance.player.setScore(Player.ScoreType.eLevelCoin, coins * GameConstants.ScoreTypeToInt[Player.ScoreType.eLevelCoin]);
        if (coins > 0)
        {
            PlayerInfo.instance.coin += coins;
        }
        
        PlayerInfo.instance.addAchievProgress(AchievementType.eMiser,GameFacade.instance.player.levelCoin);
        GameFacade.instance.player.setScore(Player.ScoreType.eFindCoin, GameFacade.instance.player.levelCoin * GameConstants.ScoreTypeToInt[Player.ScoreType.eFindCoin]);
    }

    /// <summary>
    /// Collector progress runs from 0 to 30 in three tiers, and only on levels not yet passed. For
    /// example openFirst 12 and openSecond 3 reach the middle tier: Clamp(3 + 10, 10, 20) gives 13.
    /// </summary>
    private void calculateCollectorAchiev()
    {

        int openFirstCount = PlayerInfo.instance.getAcievCountAtRank(AchievementState.eOpenFirst);
        int openSecondCount = PlayerInfo.instance.getAcievCountAtRank(AchievementState.eOpenSecond);
        int openThirdCount = PlayerInfo.instance.getAcievCountAtRank(AchievementState.eOpenThird);
        Debug.Log("ACHIEVES_TYPES : " + openFirstCount + " " + openSecondCount + " " + openThirdCount);

        if (!PlayerInfo.instance.IsLevelPassed())
        {
            if (openSecondCount >= 10)
            {
                PlayerInfo.instance.setAchievProgress(AchievementType.eCollector, Mathf.Clamp(openThirdCount + 20, 20, 30));
            }
            else if (openFirstCount >= 10)
            {
                PlayerInfo.instance.setAchievProgress(AchievementType.eCollector, Mathf.Clamp(openSecondCount + 10, 10, 20));
            }
            else
            {
                PlayerInfo.instance.setAchievProgress(AchievementType.eCollector, Mathf.Clamp(openFirstCount, 0, 10));
            }
        }
    }

	/// <summary>
	/// Shows the first N star sprites with the big-star image; with 2 stars only star1 and star2
	/// change, and more than 3 is capped by the list size. Stars beyond N are left as they were.
	/// </summary>
	private void setStars()
	{

		int stars = GameFacade.instance.player.stars;
		for (int i = 0; i < _stars.Count; i++)
		{
			if (i < stars)
			{
				_stars[i].spriteId = _stars[i].GetSpriteIdByName("UiStarBig");
			   _stars[i].gameObject.SetActive(true);
			}
		}
	}

	private void setSoundIcon()
	{
		if (PlayerInfo.instance.isSound)
		{
			soundIcon.spriteId = soundIcon.GetSpriteIdByName("UiSoundOn");
		} else
		{
			soundIcon.spriteId = soundIcon.GetSpriteIdByName("UiSoundOff");
		}
	}
	
	private void setMusicIcon()
	{
		if (PlayerInfo.instance.isMusic)
		{
			musicIcon.spriteId = musicIcon.GetSpriteIdByName("UiMusicOn");
		} else
		{
			musicIcon.spriteId = musicIcon.GetSpriteIdByName("UiMusicOff");
		}
	}

    public void ShowAchievementPopup(Achievement achievement)
    {
        achievementPopup.Show(achievement);
    }

    public bool IsShowDanger
    {
        get { return isShowDanger; }
        set { isShowDanger = value; }
    }

    /// <summary>
    /// Adds a help layer but does not pause; HideHelpPopup still unpauses the model on close.
    /// </summary>
    public void ShowHelpPopup()
    {
        helpPopup.SetActive(true);
        isHelp = true;
        cascade++;
        Debug.Log("SHOW_HELP");
    }

    public void HideHelpPopup()
    {
        GameFacade.instance.model.PauseGame(false);
        helpPopup.SetActive(false);
        isHelp = false;
        if (Instance.cascade != 0)
        {
            cascade--;
        }
        Debug.Log("HIDE_HELP");

    }

    /// <summary>
    /// Unhooks every handler that Start added. player and playerController are null-checked because
    /// Start may not have reached them, while Sniper.instance is used directly.
    /// </summary>
    void OnDestroy()
    {
        if (player != null)
        {
            player.changeCurrentHpEvent -= OnCurrentHpChanged;
            player.bonusEvent -= OnBonus;
        }
        if (playerController != null)
        {
            playerController.changePlaneState -= OnPlaneChanged;
            playerController.bonusUpEvent -= OnBonusUp;
            playerController.SpecialBonusUpEvent -= OnSpecialBonusUp;
            playerController.dangerEvent -= OnDanger;
        }
        Sniper.instance.changeSniperEvent -= OnSniperChanged;
    }
}
