/*
 * Builds the screen shown after the player loses a run. Start fills in the score and coin texts,
 * picks title sprites and widgets for the current game mode, and wires the button handlers. Most
 * handlers set PlayerInfo flags before loading the Menu scene. OpenStatistic and CloseStatistic
 * toggle a statistics overlay, locking the main buttons while it is open and moving UiController's
 * cascade counter. In campaign mode, Start also reports the failure to Analytics, using a saved
 * per-level flag to tell a first failure from a repeat.
 */
using UnityEngine;

public class GameOverView : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it is null until the first Start has run and then holds the view that
	/// started last.
	/// </summary>
	public static GameOverView instance;
	
	[SerializeField]
	private tk2dButton restartButton;
	[SerializeField]
	private tk2dButton menuButton;
	[SerializeField]
	private tk2dButton shopButton;
	[SerializeField]
	private tk2dButton statButton;
	[SerializeField]
	private tk2dButton inventoryButton;
	[SerializeField]
	private tk2dButton achievButton;
	[SerializeField]
	private tk2dButton closeStat;
	[SerializeField]
	private tk2dTextMesh scoreText;
	[SerializeField]
	private tk2dTextMesh statScoreText;
	
	[SerializeField]
	private GameObject statCamera;
	[SerializeField]
	private GameObject stats;
	[SerializeField]
	private GameObject waitBack;
	
	[SerializeField]
	private tk2dSprite mainText;
	[SerializeField]
	private tk2dSprite survMainText;
	[SerializeField]
	private tk2dTextMesh earnedCoinsText;
	[SerializeField]
	private GameObject restart;
	[SerializeField]
	private tk2dSprite restartButtonIcon;
	[SerializeField]
	private GameObject tv;
	[SerializeField]
	private GameObject goblet;
	[SerializeField]
	private GameObject encourageText;
	[SerializeField]
	private tk2dTextMesh survivalScore;
	[SerializeField]
	private tk2dTextMesh survivalHighScore;
	
	
	/// <summary>
	/// Shown only by OnEnable, in survival and random modes, with the line progress read from the
	/// in-game panel.
	/// </summary>
	[SerializeField] private GameObject _lineProgress;
	[SerializeField] private tk2dTextMesh _lineProgressText;
	
	private void 
	Start()
	{
		instance = this;
		UIGamePanel.Instance.Hide ();

		Debug.Log ("1");
		// Concatenates the localized label with the total score, e.g. the KEY_SCORE text followed
		// by 1200.
		scoreText.text = Localizator.node["KEY_SCORE"].Value + GameFacade.instance.player.getTotalScore();
		scoreText.Commit();
		earnedCoinsText.text = GameFacade.instance.player.getScore(Player.ScoreType.eLevelCoin).ToString();
		earnedCoinsText.Commit();
		
		// Survival hides mainText and uses survMainText as the title, with the sprite id looked up
		// by name through mainText.
		if (PlayerInfo.instance.gameMode == GameMode.eSurvival)
		{
			mainText.gameObject.SetActive(false);
			Debug.Log ("2");
			
			// The comparison is strict, so equalling the previous best is not a record. With a
			// previous best of 500 and a total of 650, both prevSurviveScore and surviveScore
			// become 650 and the title becomes UINewRecord.
			if(GameFacade.instance.player.getTotalScore() >  PlayerInfo.instance.prevSurviveScore)
			{
				PlayerInfo.instance.prevSurviveScore = PlayerInfo.instance.surviveScore = GameFacade.instance.player.getTotalScore();
				survMainText.spriteId = mainText.GetSpriteIdByName("UINewRecord");
				Debug.Log ("3");
				survivalScore.text = GameFacade.instance.player.getTotalScore().ToString();
				survivalScore.Commit();
				survivalHighScore.text = Localizator.node["KEY_HighScore"].Value + PlayerInfo.instance.surviveScore.ToString();
				survivalHighScore.Commit();
			}
			else
			{
				// Not a record, so surviveScore is shown unchanged as the high score.
				survMainText.spriteId = mainText.GetSpriteIdByName("UIYourScore");
				Debug.Log ("3-2");
				survivalScore.text = GameFacade.instance.player.getTotalScore().ToString();
				survivalScore.Commit();
				survivalHighScore.text = Localizator.node["KEY_HighScore"].Value + PlayerInfo.instance.surviveScore.ToString();
				survivalHighScore.Commit();
			}
			restartButtonIcon.spriteId = restartButtonIcon.GetSpriteIdByName("UiButtonIconRestart");
			tv.SetActive(false);
			goblet.SetActive(true);
		}
		else if(PlayerInfo.instance.gameMode == GameMode.eRandom) {
			
			mainText.spriteId = mainText.GetSpriteIdByName("dead_title");
			
			restartButtonIcon.spriteId = restartButtonIcon.GetSpriteIdByName("UiButtonIconRestart");
		}
		// Runs after the mode branches, so a globalHp of zero replaces any title chosen above with
		// UiCampaignFailed.
		if(PlayerInfo.instance.globalHp == 0)
		{
			mainText.spriteId = mainText.GetSpriteIdByName("UiCampaignFailed");
		}
		
		// Encouragement text appears only in campaign and random modes. It is hidden in survival
		// and in any other mode.
		if(PlayerInfo.instance.gameMode == GameMode.eCampaign || PlayerInfo.instance.gameMode == GameMode.eRandom)
		{
			encourageText.SetActive(true);
		}
		else
		{
			encourageText.SetActive(false);
		}
		
		// Handlers are attached in Start, once per Start call, and call the public methods below.
		closeStat.ButtonPressedEvent += a=>{
			
			CloseStatistic();
		};
		
		statButton.ButtonPressedEvent += a=>{
			OpenStatistic();
		};
		
		menuButton.ButtonPressedEvent += a=>{
			MainMenu();
		};
		
		// isReturnFromMenu is false only for campaign. isShop is set on PlayerInfo so it survives
		// the scene load into Menu.
		shopButton.ButtonPressedEvent += a=>{
			if(PlayerInfo.instance.gameMode == GameMode.eCampaign)
				PlayerInfo.instance.isReturnFromMenu = false;
			else
				PlayerInfo.instance.isReturnFromMenu = true;
			
			PlayerInfo.instance.isShop = true;
			
			Application.LoadLevel("Menu");
		};
		
		inventoryButton.ButtonPressedEvent += a=>{
			if(PlayerInfo.instance.gameMode == GameMode.eCampaign)
				PlayerInfo.instance.isReturnFromMenu = false;
			else				
				PlayerInfo.instance.isReturnFromMenu = true;

			PlayerInfo.instance.isInventory = true;
			Application.LoadLevel("Menu");

		};
		
		// Unlike shop and inventory, this handler leaves isReturnFromMenu untouched.
		achievButton.ButtonPressedEvent += a=>{
			PlayerInfo.instance.isMap = true;
			Application.LoadLevel("Menu");
		};

		// The first campaign failure of a level sends the first-time event, sets
		// LevelFailedSecondTime and saves it. Every later failure of that level takes the else
		// branch.
		if (PlayerInfo.instance.gameMode == GameMode.eCampaign) {
			Level lvl = PlayerInfo.instance.GetLevel(PlayerInfo.instance.currentLevel);
			if (!lvl.LevelFailedSecondTime)
			{
				Analytics.SendFailLevelFirstTime(lvl.levelNumber);
				lvl.LevelFailedSecondTime = true;
				PlayerInfo.instance.Save();
			}
			else
			{
				Analytics.SendFailLevelNotFirstTime(lvl.levelNumber);
			}
		}
	}
	
	/// <summary>
	/// Reverses OpenStatistic: it re-enables the same six buttons and hides the overlay and its
	/// camera. cascade is left unchanged when it is 1.
	/// </summary>
	public void CloseStatistic()
	{
		UiController.Instance.isStatistic = false;
		if(UiController.Instance.cascade != 1)
			UiController.Instance.cascade--;
		
		Debug.Log("CLOSE_STATISTIC");
		
		restartButton.enabled = true;
		menuButton.enabled = true;
		shopButton.enabled = true;
		statButton.enabled = true;
		inventoryButton.enabled = true;
		achievButton.enabled = true;
		
		stats.SetActive(false);
		statCamera.SetActive(false);
	}
	
	/// <summary>
	/// Sets isAfterDie on the PlayHaven controller before leaving for the Menu scene.
	/// </summary>
	public void MainMenu()
	{
		PlayHavenController.Instance.isAfterDie = true;
		Application.LoadLevel("Menu");
	}
	/// <summary>
	/// Increments cascade and disables the six main buttons so they cannot be pressed through the
	/// overlay. It refreshes the overlay score from the current total each time it opens.
	/// </summary>
	public void OpenStatistic()
	{
		UiController.Instance.isStatistic = true;
		UiController.Instance.cascade++;
		
		Debug.Log("OPEN_STATISTIC");
		
		restartButton.enabled = false;
		menuButton.enabled = false;
		shopButton.enabled = false;
		statButton.enabled = false;
		inventoryButton.enabled = false;
		achievButton.enabled = false;
		
		statScoreText.text = Localizator.node["KEY_SCORE"].Value + GameFacade.instance.player.getTotalScore();
		statScoreText.Commit();
		
		stats.SetActive(true);
		statCamera.SetActive(true);
	}
	
	/// <summary>
	/// Unity calls OnEnable before Start, so this runs before Start hides UIGamePanel, and it reads
	/// LineProgress from that panel.
	/// </summary>
	private void OnEnable()
	{
		if(PlayerInfo.instance.gameMode == GameMode.eSurvival || PlayerInfo.instance.gameMode == GameMode.eRandom)
		{
			_lineProgress.SetActive(true);
			_lineProgressText.text = UIGamePanel.Instance.LineProgress.ToString ();
			_lineProgressText.Commit();
		}
	}
	
	/// <summary>
	/// Campaign reloads Game2 only while globalHp is above zero; otherwise it shows the bonus popup
	/// with a GlobalHpBonus. Random and survival reassign their own mode and load GAME2, and
	/// survival first calls OnWaitBack on UICamera.
	/// </summary>
	public void RestartLevelClicked ()
	{
		switch (PlayerInfo.instance.gameMode) {
		case GameMode.eCampaign:
			if (PlayerInfo.instance.globalHp > 0) {
				Application.LoadLevel ("Game2");
			} else {
				UIManager.Instance.BonusPopup.Show (new GlobalHpBonus ());
			}
			break;
		case GameMode.eRandom:
			PlayerInfo.instance.gameMode = GameMode.eRandom;
			Application.LoadLevel ("GAME2");
			break;
		case GameMode.eSurvival:
			UiBuilder.instance.OnWaitBack ("UICamera");
			PlayerInfo.instance.gameMode = GameMode.eSurvival;
			Application.LoadLevel ("GAME2");
			break;
		}
	}
}
