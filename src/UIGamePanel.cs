/*
 * Drives the in-game HUD: alert banners, the flag and question marking modes, the scanner button,
 * the survival line counter, the score text and a short-lived click flag. Start subscribes to
 * player-row, poison-cloud and plane events. The cloud and plane handlers are removed before the
 * game factory changes a piece and added again after, so they attach to whatever field GameFacade
 * holds at that moment. Gas and plane alerts hide the others and, after four seconds, hand over to
 * the progress alert or the survival icon.
 */
using System.Collections;
using UnityEngine;

public class UIGamePanel : MonoBehaviour
{
	#region Constants
	/// <summary>
	/// Seconds a gas or plane alert stays up before the resting view is scheduled to return.
	/// </summary>
	private const float _timeOnAlert = 4f;
	#endregion

	#region Static properties
	/// <summary>
	/// Assigned in Awake, so the most recently awakened panel wins.
	/// </summary>
	public static UIGamePanel Instance { get; private set; }
	#endregion
	
	#region Editable properties
	public bool isInventory;
	private GameFactory _gameFactory;
	public tk2dTextMesh scoreTextMesh;
	public bool isPause;
	#endregion

	#region Private properties
	private bool _isHidden;

	[SerializeField]
	private GameObject _progressAlert;
	[SerializeField]
	private GameObject _gasAlert;
	[SerializeField]
	private GameObject _planeAlert;
	[SerializeField]
	private GameObject _borisAirStrike;
	[SerializeField]
	private GameObject _survModeIco;
	#endregion

	/// <summary>
	/// Starts at 1 and rises by one each time the player reaches a row higher than any seen on the
	/// current field.
	/// </summary>
	public int LineProgress = 1;

	private InventoryView inventoryView;
	private bool _isFlagBacklight;
	private bool _isFlagButtonPressed;
	private bool _isQuestionBacklight;

	#region Buttons

	#region FlagButton

	[SerializeField]
	private tk2dSprite _flagBtnSprite;

	#endregion

	#region QuestionButton
	[SerializeField]
	private tk2dSprite _questionBtnSprite;
	#endregion

	#region ScannerButton

	[SerializeField]
	private Blinking _radarBlinking;
	[SerializeField]
	private Transform _scanerEffect;

	#endregion

	#endregion

	#region Enable/Disable Progress

	[SerializeField]
	private GameObject _lineProgressObject;
	[SerializeField]
	private tk2dTextMesh _lineProgressText;

	/// <summary>
	/// This is the highest row counted on the tracked field. It starts at 0, so row 0 on the first
	/// field does not count.
	/// </summary>
	private int _currentRow;
	private int _currentFieldIndex;

	#endregion

	#region Unity methods

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		// These subscriptions are undone in OnDestroy. If no InventoryView exists, Start throws
		// below after subscribing, and the survival setup never runs.
		PlayerController.Instance.changePlayerRow += OnChangePlayerRow;

		GameFacade.instance.field.OnPoisonCloudCreated += OnPoisonCloudCreated;
		GameFacade.instance.field.planes.OnPlaneAppear += OnPlaneAppear;

		GameFacade.instance.gameFactory.OnPieceWillChange += GameFactoryOnPieceWillChange;
		GameFacade.instance.gameFactory.OnPieceDidChanged += GameFactoryOnPieceDidChanged;

		// Located by object name rather than through GameFacade. It is read only for the field
		// indices used by the line counter.
		_gameFactory = GameObject.Find("__GameController").GetComponent<GameFactory>();

		inventoryView = FindObjectOfType(typeof(InventoryView)) as InventoryView;
		
		if (inventoryView == null)
		{
			throw new System.Exception("UIGamePanel, inventoryView was not found");
		}

		// Survival mode shows the line counter, keeps the progress alert hidden and shows the
		// survival icon instead.
		if (PlayerInfo.instance.gameMode == GameMode.eSurvival)
		{
			EnableLineProgress();
			HideProgress();
		}
		if (PlayerInfo.instance.gameMode == GameMode.eSurvival)
		{
			ShowSurvModeAlert();
		}
	}

	private void Update()
	{
	}

	private void OnDestroy()
	{
		// Each source is null-checked because those objects may already be destroyed when this
		// panel is torn down.
		if (PlayerController.Instance != null)
		{
			PlayerController.Instance.changePlayerRow -= OnChangePlayerRow;
		}

		if (GameFacade.instance != null)
		{
			if (GameFacade.instance.field != null)
			{
				GameFacade.instance.field.OnPoisonCloudCreated -= OnPoisonCloudCreated;
				GameFacade.instance.field.planes.OnPlaneAppear -= OnPlaneAppear;
			}

			if (GameFacade.instance.gameFactory != null)
			{
				GameFacade.instance.gameFactory.OnPieceWillChange -= GameFactoryOnPieceWillChange;
				GameFacade.instance.gameFactory.OnPieceDidChanged -= GameFactoryOnPieceDidChanged;
			}
		}
	}
	#endregion

	/// <summary>
	/// Removes the row, cloud and plane handlers but leaves the game-factory handlers attached.
	/// </summary>
	private void CancellAllSignUps()
	{
		PlayerController.Instance.changePlayerRow -= OnChangePlayerRow;

		GameFacade.instance.field.OnPoisonCloudCreated -= OnPoisonCloudCreated;
		GameFacade.instance.field.planes.OnPlaneAppear -= OnPlaneAppear;
	}

	#region Hide/Show

	public void Show()
	{
		_isHidden = false;

		gameObject.SetActive(true);
    }

	public void Hide()
	{
		_isHidden = true;

		gameObject.SetActive(false);
	}

	#endregion

	#region Event handlers

	/// <summary>
	/// GameFacade.instance.field is read at call time, so if the field object is replaced between
	/// these two events, the new field gets the handlers.
	/// </summary>
	private void GameFactoryOnPieceWillChange()
	{
		GameFacade.instance.field.OnPoisonCloudCreated -= OnPoisonCloudCreated;
        GameFacade.instance.field.planes.OnPlaneAppear -= OnPlaneAppear;
	}

	private void GameFactoryOnPieceDidChanged()
	{
		GameFacade.instance.field.OnPoisonCloudCreated += OnPoisonCloudCreated;
	    GameFacade.instance.field.planes.OnPlaneAppear += OnPlaneAppear;
	}

	#endregion

	#region Alerts
	
	private void ShowProgress()
	{
		Debug.LogWarning("SHOWPROGRESS");
		// In survival mode the progress alert is never shown here. The hides below still run, and
		// they turn the survival icon back on in that mode.
		if (PlayerInfo.instance.gameMode != GameMode.eSurvival)
		{
			_progressAlert.SetActive(true);
		}
		HideGasAlert();
		HidePlaneAlert();		
	}

	private void HideProgress()
	{
		_progressAlert.SetActive(false);
	}
	
	private void OnPoisonCloudCreated()
	{
		ShowGasAlert();
	}
	
	public void ShowGasAlert()
	{
		_gasAlert.SetActive(true);
		HideProgress();
		HidePlaneAlert();
		// This must come after HidePlaneAlert, which turns the survival icon on in survival mode;
		// reversing the order would leave the icon showing under the gas alert.
		HideSurvModeAlert();
		// A resting alert still scheduled by an earlier alert would hide this one early.
		CancelInvoke("ShowSurvModeAlert");
		CancelInvoke("ShowProgress");
	    // For example, a gas event at time 10 s brings back the survival icon, or the progress
	    // alert in other modes, at 14 s unless another alert reschedules it first.
	    if (PlayerInfo.instance.gameMode == GameMode.eSurvival)
	    {
            Invoke("ShowSurvModeAlert", _timeOnAlert);
	    }
	    else
	    {
            Invoke("ShowProgress", _timeOnAlert);
	    }
	}

	private void HideGasAlert()
	{
		_gasAlert.SetActive(false);
		// Hiding an alert in survival mode always restores the survival icon.
		if (PlayerInfo.instance.gameMode == GameMode.eSurvival)
		{
			_survModeIco.SetActive(true);
		}
	}
	
	private void OnPlaneAppear()
	{
		ShowPlaneAlert();
	}
	
	public void ShowPlaneAlert()
	{
		_planeAlert.SetActive(true);
		_borisAirStrike.SetActive(true);

		// While the animation is already playing, a repeated plane event neither restarts it nor
		// schedules another HideBoris.
		if (!_borisAirStrike.animation.isPlaying)
		{
			_borisAirStrike.animation.Play();
			Invoke("HideBoris", 5f);	
		}

		HideProgress();
		HideGasAlert();
		// This follows HideGasAlert for the same reason as in ShowGasAlert: HideGasAlert
		// re-enables the survival icon in survival mode.
		HideSurvModeAlert();
		CancelInvoke("ShowSurvModeAlert");
		CancelInvoke("ShowProgress");
        if (PlayerInfo.instance.gameMode == GameMode.eSurvival)
        {
            Invoke("ShowSurvModeAlert", _timeOnAlert);
        }
        else
        {
            Invoke("ShowProgress", _timeOnAlert);
        }
	}

	private void HidePlaneAlert()
	{
		_planeAlert.SetActive(false);
		if (PlayerInfo.instance.gameMode == GameMode.eSurvival)
		{
			_survModeIco.SetActive(true);
		}
	}

    public void HideBoris()
    {
        _borisAirStrike.SetActive(false);
    }

	/// <summary>
	/// Reached through Invoke by its string name, as ShowProgress is, so renaming either method
	/// silently stops the scheduled calls.
	/// </summary>
	private void ShowSurvModeAlert()
	{
        HideGasAlert();
        HidePlaneAlert();
        HideProgress();
	    _survModeIco.SetActive(true);
	}

	private void HideSurvModeAlert()
	{
		_survModeIco.SetActive(false);
	}

	#endregion

	#region Buttons

	private void GamePanelClicked()
    {
        StartClickChecker();
    }

    #region MainButtons

    /// <summary>
    /// Opens the inventory: it raises the cascade count, enables the inventory UI, disables the
    /// game buttons, loads the bag into the view and pauses the game.
    /// </summary>
    public void MainBagButton()
    {
        isInventory = true;
        StartClickChecker();
		UiController.Instance.cascade++;
		UiController.Instance.enableAll(UiController.Instance.inventoryUI, true);
		UiController.Instance.enableButtons(UiController.Instance.gameButtons, false);
    	inventoryView.setDictionary(GameFacade.instance.player.inventory.bag);

        GameFacade.instance.model.PauseGame(true);
    }

    /// <summary>
    /// isFlagButton is true in both flag and question modes. Outcomes: no mode goes to flag;
    /// question mode switches to flag; flag mode turns off. Input is ignored unless the player is
    /// idle.
    /// </summary>
    public void MainFlagButton()
    {
        if (!PlayerController.Instance.isIdleState())
        {
            return;
        }

        Debug.Log(string.Format("MainFlagButton, isFlag:{0} , isQuestion:{1}", UiModel.instance.isFlagButton, UiModel.instance.isQuestion));

        StartClickChecker();
        if (UiModel.instance.isFlagButton == false)
        {
            ShowFlagSetting();
        }
        else if (UiModel.instance.isFlagButton == true && UiModel.instance.isQuestion == true)
        {
            ShowFlagSetting();
        }
        else if (UiModel.instance.isFlagButton == true)
        {
            HideFlagSetting();
        }
    }

    /// <summary>
    /// Pressing sets the scale to 0.9, as the question button does; releasing resets it to one.
    /// </summary>
    public void ActivateFlagButtonSprite(bool isActive)
    {
        if (isActive)
        {
            _flagBtnSprite.spriteId = 76;
            _flagBtnSprite.transform.localScale = new Vector3(0.9f, 0.9f, 1);
        }
        else
        {
            _flagBtnSprite.spriteId = 75;
            _flagBtnSprite.transform.localScale = Vector3.one;
        }
    }

    private void ShowFlagSetting()
    {
        // The UiController and UiModel flags are set as a pair, and the other setters here keep
        // them in step.
        UiController.Instance.isFlag = true;
        UiController.Instance.isQuestion = false;
		UiModel.instance.isQuestion = false;
        UiModel.instance.isFlagButton = true;
        UiModel.instance.setBacklight(true);
    }

    public void HideFlagSetting()
    {
        UiController.Instance.isFlag = false;
        UiModel.instance.isFlagButton = false;
		UiModel.instance.isQuestion = false;
    }

    /// <summary>
    /// Mirror of MainFlagButton: no mode goes to question, flag mode switches to question, and
    /// question mode turns off. Input is ignored unless the player is idle.
    /// </summary>
    public void QuestionButton()
    {
        if (!PlayerController.Instance.isIdleState())
        {
            return;
        }

        Debug.Log(string.Format("QuestionButton, isFlag:{0} , isQuestion:{1}", UiModel.instance.isFlagButton, UiModel.instance.isQuestion));

        StartClickChecker();
        if (UiModel.instance.isFlagButton == false)
        {
            ShowQuestionSetting();
        }
        else if (UiModel.instance.isFlagButton == true && UiModel.instance.isQuestion == false)
        {
            ShowQuestionSetting();
        }
        else if (UiModel.instance.isFlagButton == true)
        {
            HideQuestionSetting();
        }
    }

    /// <summary>
    /// Same toggle as QuestionButton without the idle check.
    /// </summary>
    public void Question()
    {
        StartClickChecker();

        Debug.Log(string.Format("QuestionButton, isFlag:{0} , isQuestion:{1}", UiModel.instance.isFlagButton, UiModel.instance.isQuestion));

        if (UiModel.instance.isFlagButton == false)
        {
            ShowQuestionSetting();
        }
        else if (UiModel.instance.isFlagButton == true && UiModel.instance.isQuestion == false)
        {
            ShowQuestionSetting();
        }
        else if (UiModel.instance.isFlagButton == true)
        {
            HideQuestionSetting();
        }
    }

    public void ActivateQuestionButtonSprite(bool isActive)
    {
        if (isActive)
        {
            _questionBtnSprite.spriteId = 76;
            _questionBtnSprite.transform.localScale = new Vector3(0.9f, 0.9f, 1);
        }
        else
        {
            _questionBtnSprite.spriteId = 75;
            _questionBtnSprite.transform.localScale = Vector3.one;
        }
    }

    public void ShowQuestionSetting()
    {
        UiController.Instance.isQuestion = true;
        UiController.Instance.isFlag = false;
        UiModel.instance.isFlagButton = true;
        UiModel.instance.isQuestion = true;
        UiModel.instance.setBacklight(true);
    }

    public void HideQuestionSetting()
    {
        UiController.Instance.isQuestion = false;
        UiModel.instance.isFlagButton = false;
        UiModel.instance.isQuestion = false;
    }

    public void UpdateRadarBtnEnabling(Cell cell, float delay = 0f)
    {
        // After the delay, the blinking state is set from the field's check for the given cell.
        // Unity stops the coroutine if this object is deactivated before then.
        StartCoroutine(UpdateRadarBtnEnablingCoroutine(cell, delay));
    }

    IEnumerator UpdateRadarBtnEnablingCoroutine(Cell cell, float delay)
    {
        yield return new WaitForSeconds(delay);
        _radarBlinking.IsActive = GameFacade.instance.field.CheckRadarEnabling(cell);
    }

    public void ScannerButtonClicked()
    {
        // isPause debounces the button for 0.3 s. It is set before the state checks, so even a
        // rejected press blocks the next one for that time.
        if (isPause)
        {
            return;
        }

        isPause = true;

        StartCoroutine(PauseButton());

        StartClickChecker();

        // The scanner is refused with an error sound while the player is not idle or while either
        // marking mode is on.
        if (!(PlayerController.Instance.state is IdleState) || UiModel.instance.isQuestion || UiModel.instance.isFlagButton)
        {
            SoundController.instance.playSound("Error", false);
            return;
        }

        // The radar sound and effect play only when the field reports that it opened a cell near
        // the player.
        if (GameFacade.instance.field.OpenCellNearPlayer(PlayerController.Instance.cell))
        {
            SoundController.instance.playSound("Radar", false, 0.2f);
            StartCoroutine(RadarEffectCoroutine());
        }
        else
        {
            SoundController.instance.playSound("Error", false);
        }
    }

    IEnumerator PauseButton()
    {
        yield return new WaitForSeconds(0.3f);
        isPause = false;
    }

    IEnumerator RadarEffectCoroutine()
    {
        Transform scanerEffect = ObjectPool.Instance.GetObjectForType("ScanerEffect", false).transform;
        scanerEffect.parent = GameFacade.instance.playerController.currentCellObject.transform;
        scanerEffect.localScale = Vector3.one;
        scanerEffect.localPosition = new Vector3(0, 0, 0.2f);
        scanerEffect.localRotation = Quaternion.identity;

        tk2dSlicedSprite scanerSprite = scanerEffect.GetComponent<tk2dSlicedSprite>();
        scanerSprite.dimensions = Vector2.zero;
        // At 5300 units per second, each pulse grows from 0 to 1500 in about 0.28 s, roughly 17
        // frames at 60 fps. Two pulses play before the object returns to the pool.
        float speed = 5300.0f;

        while (scanerSprite.dimensions.x < 1500)
        {
            scanerSprite.dimensions += new Vector2(speed * Time.deltaTime, speed * Time.deltaTime);
            yield return null;
        }

        scanerSprite.dimensions = Vector2.zero;


        while (scanerSprite.dimensions.x < 1500)
        {
            scanerSprite.dimensions += new Vector2(speed * Time.deltaTime, speed * Time.deltaTime);
            yield return null;
        }

        ObjectPool.Instance.PoolObject(scanerEffect.gameObject);
        yield return null;
    }

    #endregion

    #endregion

    #region Enable/Disable Progress

    private void EnableLineProgress()
    {
        if (_lineProgressObject == null)
        {
            throw new System.Exception("UIGamePanel, _lineProgressObject == null");
        }

        _lineProgressObject.SetActive(true);

        // Records the starting field index so that OnChangePlayerRow can tell when a new field
        // begins.
        _currentFieldIndex = _gameFactory.currenFieldIndex;
    }

    private void OnChangePlayerRow(int row)
    {
        // When the factory's real index moves past the tracked one, tracking switches fields and
        // the row resets to -1, so row 0 of the new field counts. Rows reported while the tracked
        // index is ahead are ignored.
        if (_currentFieldIndex < _gameFactory.realFieldIndex)
        {
            _currentFieldIndex = _gameFactory.realFieldIndex;
            _currentRow = -1;
            CalculateLineProgress(row);
        }
        else if (_currentFieldIndex == _gameFactory.realFieldIndex)
        {
            CalculateLineProgress(row);
        }
    }

    private void CalculateLineProgress(int row)
    {
        // For example, rows 1, 2, 1, 3 raise LineProgress from 1 to 2, 3, unchanged, 4.
        if (row > _currentRow)
        {
            _currentRow = row;
            LineProgress++;
            UpdateLineProgress();
        }
    }

    private void UpdateLineProgress()
    {
		if (_lineProgressObject == null)
		{
			throw new System.Exception("UIGamePanel, _lineProgressText == null");
		}

        // Analytics receives the latest count on every increment.
        Analytics.MaxLineReached = LineProgress;
        _lineProgressText.text = LineProgress.ToString();
        _lineProgressText.Commit();
    }

    #endregion

    #region Scoring

    public void SetScore(int newScore)
    {
        // Sets the text at once and leaves currentScore untouched.
        scoreTextMesh.text = newScore.ToString();
        scoreTextMesh.Commit();
    }

    int currentScore;
    /// <summary>
    /// Counts toward the target one point per ClickCheckTime step, so 5 to 8 takes three steps,
    /// about 0.3 s. currentScore carries over between runs.
    /// </summary>
    IEnumerator SetScoreCoroutine(int newScore)
    {
        Debug.Log(newScore.ToString() + "   " + currentScore.ToString());
        if (currentScore < newScore)
        {
            while (currentScore < newScore)
            {
                currentScore++;
                scoreTextMesh.text = currentScore.ToString();
                scoreTextMesh.Commit();
                yield return new WaitForSeconds(ClickCheckTime);
            }
        }

        if (currentScore > newScore)
        {
            while (currentScore > newScore)
            {
                currentScore--;
                scoreTextMesh.text = currentScore.ToString();
                scoreTextMesh.Commit();
                yield return new WaitForSeconds(ClickCheckTime);
            }
        }
    }

    #endregion

    #region Click Checker
        
    /// <summary>
    /// True for ClickCheckTime after any button handler calls StartClickChecker.
    /// </summary>
    public bool IsClicked { get; private set; }
    
    public void StartClickChecker()
    {
        // Stopping first lets a second click restart the 0.1 s window, so an earlier coroutine
        // cannot clear the flag early.
        StopClickChecker();

        IsClicked = true;

        // Unity cannot start a coroutine on an inactive object. In that case IsClicked stays true
        // until the next StopClickChecker.
        if (gameObject.activeSelf)
        {
            StartCoroutine("ProcessClickChecker");
        }
    }

    IEnumerator ProcessClickChecker()
    {
        yield return new WaitForSeconds(ClickCheckTime);
        StopClickChecker();
    }

    /// <summary>
    /// Also sets the step delay of SetScoreCoroutine.
    /// </summary>
    private const float ClickCheckTime = 0.1f;

    private void StopClickChecker()
    {
        // Stopping by name only affects coroutines started with the same string, as
        // ProcessClickChecker is.
        StopCoroutine("ProcessClickChecker");
        IsClicked = false;
    }

    #endregion
}
