/*
 * Builds the screen shown after a level is won. OnEnable, which Unity calls before Start, marks
 * the campaign level as passed, unlocks the next one and saves. It then shows tutorial popups and
 * a review prompt based on the number of passed levels. Start fills in the score texts, adapts the
 * title and buttons for random mode, and wires the handlers; nearly every handler saves PlayerInfo
 * before loading a scene. The statistics overlay works as on the game-over screen but also locks
 * the next button and uses isWinStatistic.
 */
using UnityEngine;

public class WinView : MonoBehaviour
{
	public static WinView instance;
	
	[SerializeField]
	private tk2dButton restartButton;
	[SerializeField]
	private tk2dButton nextButton;
	[SerializeField]
	private tk2dButton menuButton;
	[SerializeField]
	private tk2dButton downMenuButton;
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
	/// <summary>
	/// Active only in campaign mode when at least one level coin or found coin was earned.
	/// </summary>
	[SerializeField]
	private GameObject glowShop;
	
	[SerializeField]
	private tk2dTextMesh scoreText;
	[SerializeField]
	private tk2dTextMesh earnedCoinsText;
	[SerializeField]
	private tk2dTextMesh statScoreText;
	
	[SerializeField]
	private GameObject statCamera;
	[SerializeField]
	private GameObject stats;
	[SerializeField]
	private GameObject waitBack;
	
	[SerializeField]
	private tk2dSprite winText;
	[SerializeField]
	private tk2dSprite restartButtonSprite;
	[SerializeField]
	private tk2dSprite restartButtonIcon;
	[SerializeField]
	private GameObject notUsedBonusesPopup;
	
	private void Start()
	{
		instance = this;
		UIGamePanel.Instance.Hide ();
		
		// For example, eLevelCoin 0 and eFindCoin 2 still light the glow in campaign mode.
		if(GameFacade.instance.player.getScore(Player.ScoreType.eLevelCoin) >= 1 ||
		   GameFacade.instance.player.getScore(Player.ScoreType.eFindCoin) >= 1)
		{
			if(PlayerInfo.instance.gameMode == GameMode.eCampaign)
			{
				glowShop.SetActive(true);
			}
			else
				glowShop.SetActive(false);
		}
		else
			glowShop.SetActive(false);
		
		scoreText.text = Localizator.node["KEY_SCORE"].Value + GameFacade.instance.player.getTotalScore();
		scoreText.Commit();
		earnedCoinsText.text = GameFacade.instance.player.getScore(Player.ScoreType.eLevelCoin).ToString();
		earnedCoinsText.Commit();
		
		// Random mode has no next level, so the next button is swapped for the bottom menu button.
		if (PlayerInfo.instance.gameMode == GameMode.eRandom) 
		{
			winText.spriteId = winText.GetSpriteIdByName("UiWinText");
			nextButton.gameObject.SetActive(false);
			downMenuButton.gameObject.SetActive(true);
		}
		
		closeStat.ButtonPressedEvent += a=>{
			
			CloseStatistic();
		};
		
		statButton.ButtonPressedEvent += a=>{
			OpenStatistic();
		};
		
		// OnWaitBack runs for every mode. Only the campaign branch loads the scene without saving
		// first, and with no globalHp it shows the bonus popup instead.
		restartButton.ButtonPressedEvent += a=>{
			
			UiBuilder.instance.OnWaitBack("UICamera");

			if(PlayerInfo.instance.gameMode == GameMode.eCampaign)
			{
				if(PlayerInfo.instance.globalHp > 0)
				{
					Application.LoadLevel("Game2");
				}
				else
				{
					UIManager.Instance.BonusPopup.Show(new GlobalHpBonus());
				}
			}
			else if(PlayerInfo.instance.gameMode == GameMode.eRandom)
			{
				PlayerInfo.instance.Save ();
				PlayerInfo.instance.gameMode = GameMode.eRandom;
				Application.LoadLevel("GAME2");
			}
			else {
				PlayerInfo.instance.Save();
				Application.LoadLevel("Game2");
			}
		};
		
		nextButton.ButtonPressedEvent += a=>{
			
			NextLevel();
		};
		
		menuButton.ButtonPressedEvent += a=>{
			PlayerInfo.instance.Save();
			Application.LoadLevel("Menu");
		};

		downMenuButton.ButtonPressedEvent += a => {
			PlayerInfo.instance.Save();
			Application.LoadLevel("Menu");
		};
		
		// Same flags as the game-over shop button, but PlayerInfo is saved before the scene
		// changes.
		shopButton.ButtonPressedEvent += a=>{
			PlayerInfo.instance.Save();
			if(PlayerInfo.instance.gameMode == GameMode.eCampaign)
				PlayerInfo.instance.isReturnFromMenu = false;
			else
				PlayerInfo.instance.isReturnFromMenu = true;
			
			PlayerInfo.instance.isShop = true;
			Application.LoadLevel("Menu");
		};
		
		inventoryButton.ButtonPressedEvent += a=>{
			PlayerInfo.instance.Save();
			if(PlayerInfo.instance.gameMode == GameMode.eCampaign)
				PlayerInfo.instance.isReturnFromMenu = false;
			else
				PlayerInfo.instance.isReturnFromMenu = true;
			
			PlayerInfo.instance.isInventory = true;
			Application.LoadLevel("Menu");
		};
		
		achievButton.ButtonPressedEvent += a=>{
			PlayerInfo.instance.Save();
			PlayerInfo.instance.isMap = true;
			Application.LoadLevel("Menu");
		};
	}
	
	/// <summary>
	/// Re-enables seven buttons, including nextButton. cascade is not decremented when it is 1.
	/// </summary>
	public void CloseStatistic()
	{
		UiController.Instance.isWinStatistic = false;
		if(UiController.Instance.cascade != 1)
			UiController.Instance.cascade--;
		
		Debug.Log("CLOSE_WIN_STATISTIC");
		
		restartButton.enabled = true;
		nextButton.enabled = true;
		menuButton.enabled = true;
		shopButton.enabled = true;
		statButton.enabled = true;
		inventoryButton.enabled = true;
		achievButton.enabled = true;
		
		
		stats.SetActive(false);
		statCamera.SetActive(false);
	}
	
	/// <summary>
	/// Mirrors CloseStatistic by disabling the same seven buttons, and rewrites the overlay score
	/// from the current total.
	/// </summary>
	public void OpenStatistic()
	{
		UiController.Instance.isWinStatistic = true;
		UiController.Instance.cascade++;
		
		Debug.Log("OPEN_WIN_STATISTIC");
		
		restartButton.enabled = false;
		nextButton.enabled = false;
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
	/// Static, so it needs no view instance. It sets isMap and isAfterCompleteLevel before loading
	/// Menu.
	/// </summary>
	public static void NextLevel ()
	{
		PlayerInfo.instance.isMap = true;
		PlayHavenController.Instance.isAfterCompleteLevel = true;
		Application.LoadLevel ("Menu");
	}
	/// <summary>
	/// Does nothing outside campaign mode. The state is read before it is overwritten with ePassed,
	/// so it decides between the first-time and repeat analytics events. The next level is opened
	/// only if it exists and is still closed, and an already open level is left as it is.
	/// </summary>
	private static void CalculateLevel ()
	{
		if (PlayerInfo.instance.gameMode != GameMode.eCampaign) {
			return;
		}
		PlayerInfo.instance.lastComplete = PlayerInfo.instance.currentLevel;
		Level lvl = PlayerInfo.instance.GetLevel (PlayerInfo.instance.currentLevel);
		if (lvl.state != LevelState.ePassed)
		{
			Analytics.SendFinishLevelFirstTime(lvl.levelNumber);
		}
		else
		{
			Analytics.SendFinishLevelNotFirstTime(lvl.levelNumber);
		}
		lvl.state = LevelState.ePassed;

		Level nextLvl = PlayerInfo.instance.GetLevel (PlayerInfo.instance.currentLevel + 1);
		if (nextLvl != null && nextLvl.state == LevelState.eClosed) {
			nextLvl.state = LevelState.eOpen;
		}		
		PlayerInfo.instance.Save ();
	}
	
	
	/// <summary>
	/// Runs on every enable, after CalculateLevel so the level just won is counted. Popups fire at
	/// exactly 11 and 21 passed levels, and the review prompt fires on every enable from 3 levels
	/// on.
	/// </summary>
	private void OnEnable()
	{
		CalculateLevel ();
		int cntPassedLvl = PlayerInfo.instance.GetNumberOfPassedLevels ();
		if (cntPassedLvl == 11) {
			TutorialPopup.instance.showPopup (TutorialType.eExtraHP1);
		}
		if (cntPassedLvl == 21) {
			TutorialPopup.instance.showPopup (TutorialType.eExtraHP2);
		}
		if (cntPassedLvl >= 3) {
			AskForReview.Instance.Ask ();
		}
	}
}
