/*
 * Tests of the Menu scene that drive a freshly started program with scripted steps (wait, press,
 * key, dump, send) and check two results: the text output of the run and the profile that
 * TestHost.Saved returns afterwards. Several tests call Run more than once on one host. Between
 * runs, Edit rewrites the saved profile with a regular expression, so the next start reads the
 * changed state. This tests that the profile persists and reaches states that are slow to reach by
 * playing. Clean is applied to runs that must finish without failure text, and runs that expect an
 * error or mention errors on purpose skip it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>
/// What the Menu scene does, each run through the program from its start (the host's own builder).
/// </summary>
public class MenuSceneTests {
	/// <summary>
	/// Fails the test if the run printed an exception or a step error, such as a dump or press
	/// naming an object that isn't active.
	/// </summary>
	static void Clean(string output) {
		Assert.DoesNotContain("Exception", output);
		Assert.DoesNotContain("error:", output);
	}

	[Fact]
	public void MainMenuScreensOptionsAndQuitCloseOneLayerAtATime() {
		using var host = new TestHost();
		// The steps run in the order given, and each Escape depends on which layer the steps
		// before it have opened.
		string output = host.Run("Menu", "wait 0.3", "press MenuController.campaign", "dump gameMode", "key Escape", "press MenuController.options", "press MenuController.soundButton",
			"press MenuController.musicButton", "dump optionsWindow", "press MenuController.helpButton", "key Escape",
			"press MenuController.replayComix", "dump introComix", "key Escape", "key Escape", "dump ConfirmationPopup", "key Escape",
			"key Escape", "press ConfirmationPopup.yesButton");
		Clean(output);
		// A fresh profile has no passed levels, so campaign progress reads 0 of 30 and the puzzle
		// entry is still locked.
		Assert.Contains("campaignProgressText (0,0,0) | tk2dTextMesh \"0 / 30\"", output);
		Assert.Contains("_isOpenPuzzle (0,0,0) | tk2dTextMesh \"Locked\"", output);
		Assert.Contains("soundIcon (0,0,0) | tk2dSprite UiSoundOff", output);
		Assert.Contains("musicIcon (0,0,0) | tk2dSprite UiMusicOff", output);
		// The toggles must reach the saved profile as well as the icons, so one press of each
		// leaves both false in the file.
		Assert.Contains("<isSound>false</isSound>", host.Saved());
		Assert.Contains("<isMusic>false</isMusic>", host.Saved());
		Assert.Contains("introComix (0,0,0)", output);
		Assert.Contains("question (0,0,0) | tk2dSprite UiConfirmQuit", output);
		// Each Escape closes one layer: lobby, help, options, the quit dialog; then it asks again.
		string[] steps = { "CLOSE_LOBBY", "OPEN_OPTIONS", "SHOW_HELP", "HIDE_HELP", "BACK_TO_MAIN_MENU", "SHOW_CONFIRM", "SHOW_CONFIRM", "quit" };
		// Each search starts at the position where the previous step was found. A step that
		// appears only before the step ahead of it in the list fails the check, so the order of
		// screen changes is tested, not just their presence.
		int at = 0;
		foreach (string step in steps) {
			at = output.IndexOf(step, at, StringComparison.Ordinal);
			Assert.True(at >= 0, step);
		}
	}

	[Fact]
	public void CampaignMapStartsTheNextLevelAndOffersALifeOrARestart() {
		// Five passed levels give 5 / 30 on the menu, a campaign score of 500 and, once started,
		// the sixth level.
		using var host = new TestHost().Profile("passed=5");
		string output = host.Run("Menu", "wait 0.3", "press MenuController.campaign", "dump campaignProgressText",
			"press MenuController.campaignMode", "dump _campaignScoreLabel", "press MenuController.startGameButton", "wait 0.5", "dump pauseLevelNumber");
		Clean(output);
		Assert.Contains("\"5 / 30\"", output);
		Assert.Contains("_campaignScoreLabel (0,0,0) | tk2dTextMesh \"500\"", output);
		Assert.Contains("\"LEVEL 6\"", output);

		// Zero lives and exactly 30 coins make the next start open the failed-campaign pop-up and
		// leave enough coins for one extra life.
		host.Edit("<globalHp>\\d+<", "<globalHp>0<");
		host.Edit("<coin>\\d+<", "<coin>30<");
		output = host.Run("Menu", "wait 0.3", "press MenuController.campaign", "press MenuController.campaignMode", "dump BonusPopup",
			"press MenuController.closePopup", "press MenuController.ContinueButton", "dump BonusPopup",
			"press PopupView.WhiteBuyButton", "key Return", "dump LevelMap");
		Clean(output);
		Assert.Contains("\"CAMPAIGN FAILED\"", output);
		Assert.Contains("\"EXTRA LIFE\"", output);
		Assert.Contains("startGameButtonText (0,0,0) | tk2dTextMesh \"Start mission\"", output);
		Assert.Contains("<globalHp>1</globalHp>", host.Saved());
		// Buying the life took 30 coins down to 15 and raised lives from 0 to 1.
		Assert.Contains("<coin>15</coin>", host.Saved());

		// The restart path again starts from zero lives, and confirming resets lives to 3,
		// progress to 0 / 30 and lastComplete to -1, the same values a fresh profile shows.
		host.Edit("<globalHp>\\d+<", "<globalHp>0<");
		output = host.Run("Menu", "wait 0.3", "press MenuController.campaign", "press MenuController.campaignMode",
			"press MenuController.closePopup", "press MenuController.NewCampaignButton", "dump ConfirmationPopup",
			"press ConfirmationPopup.yesButton", "wait 0.2", "press MenuController.campaign", "dump campaignProgressText");
		Clean(output);
		Assert.Contains("question (0,0,0) | tk2dSprite UiConfirmRestartCampaign", output);
		Assert.Contains("\"0 / 30\"", output);
		Assert.Contains("<globalHp>3</globalHp>", host.Saved());
		Assert.Contains("<lastComplete>-1</lastComplete>", host.Saved());

		// Back on the map from the campaign's last level: it tells that the puzzle mode is open, until that pop-up is closed.
		host.Edit("<lastComplete>-?\\d+<", "<lastComplete>29<");
		// Paired with lastComplete 29, this flag makes the next start open on the map rather than
		// the main menu.
		host.Edit("isMap=\"false\"", "isMap=\"true\"");
		// Clean is not used here because the last dump is expected to fail.
		output = host.Run("Menu", "wait 0.3", "dump _puzzleModeOpenedPopup", "press closePuzzleOpenedPopup", "dump _puzzleModeOpenedPopup");
		Assert.Contains("closePuzzleOpenedPopup (0,0,0) | tk2dButton", output);
		// The closed pop-up is no longer active, so the final dump must end the output with this
		// error.
		Assert.EndsWith("error: dump _puzzleModeOpenedPopup: no active object _puzzleModeOpenedPopup", output.Trim());
	}

	[Fact]
	public void LockedRandomAndSurvivalAreBoughtThenStart() {
		// With 500 coins both locked modes can be bought, and the saved total of 400 shows each
		// purchase cost 50.
		using var host = new TestHost().Profile("coin=500");
		// A clear-progress dialog declined before: Return after the purchase confirms no dialog.
		string output = host.Run("Menu", "wait 0.3", "press MenuController.options", "press MenuController.clearProgress",
			"press ConfirmationPopup.noButton", "key Escape", "press MenuController.campaign", "press MenuController.puzzleMode",
			"press MenuController.randomButton", "dump BonusPopup", "press PopupView.WhiteBuyButton", "key Return",
			"press MenuController.survivalButton", "dump BonusPopup", "press PopupView.WhiteBuyButton", "dump puzzle",
			"press MenuController.randomButton", "wait 0.3", "dump __GameController");
		// The saved gameMode of eRandom shows that the last randomButton press started a game, not
		// another purchase prompt.
		Clean(output);
		Assert.Contains("\"RANDOM MODE\"", output);
		Assert.Contains("\"SURVIVAL MODE\"", output);
		Assert.Contains("WhitePriceText (0,0,0) | tk2dTextMesh \"50\"", output);
		Assert.Contains("randomScore (0,0,0) | tk2dTextMesh \"0\"", output);
		Assert.Contains("survivalScore (0,0,0) | tk2dTextMesh \"0\"", output);
		Assert.Contains("__GameController (0,0,0) | GameFactory", output);
		// Read once, since all four checks look at the same saved profile.
		string saved = host.Saved();
		Assert.Contains("<coin>400</coin>", saved);
		Assert.Contains("<IsOpenRandom>true</IsOpenRandom>", saved);
		Assert.Contains("<IsOpenSurvival>true</IsOpenSurvival>", saved);
		Assert.Contains("gameMode=\"eRandom\"", saved);
	}

	[Fact]
	public void SkinsAreBoughtForFiftyPreviewedSelectedAndCycled() {
		// Sixty coins are enough for one skin at 50, which leaves the 10 checked below.
		using var host = new TestHost().Profile("coin=60");
		// One skin: "next" opens the skin shop. A preview is what a save then writes as worn.
		string output = host.Run("Menu", "wait 0.3", "press MenuController.nextSkinButton", "wait 0.1", "dump SkinEng",
			"press SkinSwagPreview", "press Skins/SkinEng/SkinEngBuy", "dump Skins");
		Clean(output);
		// The bought skin's button turns green, while a skin the player can't pay for stays red.
		Assert.Contains("SkinEngBuy (0.5,60,3) | tk2dSprite UiShopGreen", output);
		Assert.Contains("SkinBintBuy (0.5,0,3) | tk2dSprite UiShopRed", output);
		Assert.Contains("NameText (0.5,60,3) | tk2dTextMesh \"Engineer\"", output);
		// The purchase is also reported to analytics under the skin's type name.
		Assert.Contains("analytics: good bought eEng", output);
		string saved = host.Saved();
		Assert.Contains("<coin>10</coin>", saved);
		Assert.Contains("<SkinType>eEng</SkinType>", saved);
		Assert.Contains("<currentSkin>eSwag</currentSkin>", saved);
		Assert.Contains("OriginalSkin=\"eStandart\"", saved);

		// The second run reads the skin bought in the first run, selects it in the shop, and then
		// steps back with prev, which the save records as eStandart.
		output = host.Run("Menu", "wait 0.3", "press MenuController.menuShopButton", "press ShopController.skinTab",
			"press SkinEngSelect", "dump SkinEng", "press MenuController.navigateBack", "press MenuController.prevSkinButton");
		Clean(output);
		Assert.Contains("SkinEngSelected (0.5,60,3) | tk2dButton", output);
		// An owned skin offers only a select button, so no buy sprite for it may appear anywhere
		// in the output.
		Assert.DoesNotContain("SkinEngBuy", output);
		Assert.Contains("<currentSkin>eStandart</currentSkin>", host.Saved());
	}

	[Fact]
	public void BonusShopFillsTheSavedInventoryUpToNineKinds() {
		using var host = new TestHost().Profile("coin=500");
		// The commands are built up in stages: shelf 1 with its pop-ups dumped, shelves 4 to 8 in
		// a loop, then shelf 9 and the inventory.
		string[] commands = { "wait 0.3", "press MenuController.menuShopButton", "wait 0.1", "dump BonusShelves/1",
			"press BonusShelves/1/BuyButton", "dump successfullBuyPopup", "press MenuController.closeSuccessfullBuyPopup" };
		// After each purchase the success pop-up is closed, so the next shelf's button can be
		// pressed.
		foreach (int shelf in new[] { 4, 5, 6, 7, 8 }) {
			commands = commands.Concat(new[] { "press BonusShelves/" + shelf + "/BuyButton", "press MenuController.closeSuccessfullBuyPopup" }).ToArray();
		}
		// The purchase on shelf 9 is answered with overlimitPopup2, closed with Escape, before the
		// inventory is opened.
		commands = commands.Concat(new[] { "press BonusShelves/9/BuyButton", "dump overlimitPopup2", "key Escape",
			"press MenuController.navigateInventory", "dump InventoryView" }).ToArray();
		string output = host.Run("Menu", commands);
		Clean(output);
		Assert.Contains("NameText (0.5,15,3) | tk2dTextMesh \"BODY ARMOR\"", output);
		Assert.Contains("PriceText (0.5,15,3) | tk2dTextMesh \"10\"", output);
		Assert.Contains("closeSuccessfullBuyPopup (0,0,0) | tk2dButton", output);
		Assert.Contains("closeOverlimitPopup2 (0,0,0) | tk2dButton", output);
		Assert.Contains("Icon (0,0,0) | tk2dSprite bonusStinger", output);
		// A kind that wasn't bought must not show up among the inventory icons.
		Assert.DoesNotContain("bonusBlende", output);
		// The saved inventory ends with nine GlobalBonus entries and 460 coins.
		Assert.Equal(9, Regex.Matches(host.Saved(), "<GlobalBonus>").Count);
		Assert.Contains("<coin>460</coin>", host.Saved());

		// A full stack of ten is refused with the other pop-up.
		host.Edit("<count>3</count>", "<count>10</count>");
		// With one stack edited up to ten, the inventory shows 10, shelf 10 is refused with
		// overlimitPopup, and the coin count stays 460.
		output = host.Run("Menu", "wait 0.3", "press MenuController.menuInventoryButton", "dump Slot0",
			"press MenuController.navigateShop", "press BonusShelves/10/BuyButton", "dump overlimitPopup");
		Clean(output);
		Assert.Contains("Count (0,0,0) | tk2dTextMesh \"10\"", output);
		Assert.Contains("closeOverlimitPopup (0,0,0) | tk2dButton", output);
		Assert.Contains("<coin>460</coin>", host.Saved());
	}

	[Fact]
	public void InAppShopAsksTheStoreWhichAnswersUnpaid() {
		// A fresh profile's ten coins are too few for the random mode, so the pop-up offers the
		// red button that leads to the in-app shop.
		using var host = new TestHost();
		// Ten coins are too few for the random mode: its pop-up's red button opens the in-app shop.
		string output = host.Run("Menu", "wait 0.3", "press MenuController.campaign", "press MenuController.puzzleMode",
			"press MenuController.randomButton", "press PopupView.RedBuyButton", "wait 0.1", "dump SuperShopSwipe", "press SuperShopSwipe/1",
			"dump UICamera", "press SuperShopClose");
		Clean(output);
		Assert.Contains("CountText (-0.37,-0.67,4) | tk2dTextMesh \"125\"", output);
		Assert.Contains("PriceText (-0.37,-0.67,4) | tk2dTextMesh \"$3.99\"", output);
		Assert.Contains("Icon (3.38,-0.67,4) | tk2dSprite UiSuperShopHealth", output);
		// The store is asked for the pack and answers unpaid, so no waiting screen appears and the
		// coin count stays at 10.
		Assert.Contains("store: purchase com.aratoggames.crazysapper.125money -> unpaid", output);
		Assert.DoesNotContain("WaitBack", output);
		Assert.Contains("SUPER_SHOP_CLOSE_UIMANAGER", output);
		Assert.Contains("<coin>10</coin>", host.Saved());
	}

	[Fact]
	public void AchievementsShowEachRanksProgressAndTheOpenCount() {
		using var host = new TestHost().Profile();
		// $1 keeps everything from the eHero type up to its state. The lazy .*? stops at the first
		// closed state after it, so only that achievement becomes eOpenSecond with a value of 25.
		host.Edit(@"(<type>eHero</type>.*?)<state>eClosed</state>\s*<currentValue>0<", "$1<state>eOpenSecond</state><currentValue>25<");
		string output = host.Run("Menu", "wait 0.3", "press MenuController.campaign", "press MenuController.campaignMode",
			"press MenuController.achievButton", "wait 0.1", "dump achiev", "dump AchievSwipe", "key Escape", "dump LevelMap");
		Clean(output);
		Assert.Contains("countText (0,0,0) | tk2dTextMesh \"2 / 45\"", output);
		Assert.Contains("tk2dTextMesh \"Levels completed: 25/30\"", output);
		Assert.Contains("tk2dTextMesh \"Bunkers blown up: 0/2\"", output);
		// The achievements window lists fifteen views, each dumped once.
		Assert.Equal(15, Regex.Matches(output, @"\| AchievView").Count);
		Assert.Contains("CLOSE_ACHIEVE", output);
		Assert.Contains("LevelMap (0,0,0) | LevelsView", output);
	}

	[Fact]
	public void LeaderboardShowsTheSurvivalAndRandomScores() {
		// The two seeded scores must appear unchanged in their leaderboard fields.
		using var host = new TestHost().Profile("passed=2", "randomScore=70", "surviveScore=40");
		string output = host.Run("Menu", "wait 0.3", "press MenuController.campaign", "press MenuController.campaignMode",
			"press MenuController.mapLeaderboardBtn", "dump leaderBoardWindow", "dump GamecenterList/0.nameText", "key Escape", "dump LevelMap");
		Clean(output);
		Assert.Contains("nameText (0,0,0) | tk2dTextMesh \"You\"", output);
		Assert.Contains("SurvivalText (0,0,0) | tk2dTextMesh \"40\"", output);
		Assert.Contains("randomScoresText (0,0,0) | tk2dTextMesh \"70\"", output);
		Assert.Contains("CLOSE_LEADERBOARD", output);
		Assert.Contains("LevelMap (0,0,0) | LevelsView", output);
	}

	[Fact]
	public void ClearProgressAfterItsConfirmationResetsTheProfile() {
		// Confirming clear-progress returns the profile to 10 coins, 3 lives and lastComplete -1,
		// whatever it held before. The first press is declined, which shows that only yes clears
		// it.
		using var host = new TestHost().Profile("passed=4", "coin=300", "globalHp=7");
		string output = host.Run("Menu", "wait 0.3", "press MenuController.options", "press MenuController.clearProgress",
			"dump ConfirmationPopup", "press ConfirmationPopup.noButton", "press MenuController.clearProgress",
			"press ConfirmationPopup.yesButton", "wait 0.2", "press MenuController.campaign", "dump campaignProgressText");
		Clean(output);
		Assert.Contains("question (0,0,0) | tk2dSprite UiConfirmClearProgress", output);
		Assert.Contains("\"0 / 30\"", output);
		string saved = host.Saved();
		Assert.Contains("<coin>10</coin>", saved);
		Assert.Contains("<globalHp>3</globalHp>", saved);
		Assert.Contains("<lastComplete>-1</lastComplete>", saved);
	}

	[Fact]
	public void ConfigDownloadSavesTheServedFile() {
		using var host = new TestHost();
		using var listener = new HttpListener();
		int port = 0;
		// Tries ports in turn until Start succeeds. A busy port throws HttpListenerException,
		// which is skipped, and the prefixes are cleared so that only the port being tried is
		// registered.
		for (int p = 47110; p < 47200 && port == 0; p++) {
			try {
				listener.Prefixes.Clear();
				listener.Prefixes.Add("http://127.0.0.1:" + p + "/");
				listener.Start();
				port = p;
			} catch (HttpListenerException) {
			}
		}
		// Written on the server thread and read only after Join below.
		string asked = null;
		// The server answers exactly one request: it records the asked path and sends a fixed XML
		// body.
		Thread server = new Thread(() => {
			HttpListenerContext context = listener.GetContext();
			asked = context.Request.Url.AbsolutePath;
			byte[] body = System.Text.Encoding.UTF8.GetBytes("<config><bonus>7</bonus></config>");
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		});
		server.Start();
		// Points the program's web base at the local listener for this run.
		host.Env["UNITY_WWW_BASE_URL"] = "http://127.0.0.1:" + port;
		string output = host.Run("Menu", "wait 0.3", "press MenuController.config", "dump waitBackground", "wait 2", "dump waitBackground");
		// Waits up to ten seconds for the single request; if none arrives, the test fails.
		Assert.True(server.Join(10000));
		Assert.DoesNotContain("Exception", output);
		Assert.Equal("/host/FOLDER_ID/sapperconfig.xml", asked);
		// waitBackground is dumped twice but found once: it shows while the download runs and is
		// gone two seconds later.
		Assert.Single(Regex.Matches(output, "waitBackground \\(0,0,0\\)"));
		// The served body is written to config.xml in the profile folder byte for byte.
		Assert.Equal("<config><bonus>7</bonus></config>", File.ReadAllText(Path.Combine(host.DataPath, "config.xml")));
	}

	[Fact]
	public void LinksOpenAndPlacementsAreAskedOnLaunchDeathAndWin() {
		using var host = new TestHost();
		// One run covers the links in the options screen, then a loss and a win in the campaign,
		// so that every ad placement is requested.
		string output = host.Run("Menu", "wait 0.3", "press MenuController.options", "press MenuController.facebookBtn",
			"press MenuController.twitterBtn", "press MenuController.mailButton", "press MenuController.moregamesBtn",
			"key Escape", "press MenuController.campaign", "press MenuController.campaignMode", "press MenuController.startGameButton",
			"wait 0.5", "send UiController showGameOverView", "press GameOverUI.menuButton", "wait 0.3", "press MenuController.campaign",
			"press MenuController.campaignMode", "press MenuController.startGameButton", "wait 0.5", "send UiController showWinView",
			"wait 0.5", "press WinUI.nextButton", "wait 0.3");
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("open url: https://www.facebook.com/zalderex", output);
		Assert.Contains("open url: https://twitter.com/crazysappergame", output);
		Assert.Contains("open url: mailto:feedback@crazysapper.zalderex.example?subject=Question+to+the+developers"
			+ "&body=Type+your+question+or+feedback+here", output);
		Assert.Contains("open url: http://zalderex.example/projects", output);
		// The placements are collected in the order they were asked for: at launch, at menu open,
		// after the loss and after the win.
		string[] placements = Regex.Matches(output, "placement requested: (.*)").Select(m => m.Groups[1].Value.Trim()).ToArray();
		Assert.Equal(new[] { "notification", "open", "main_menu", "between_locations" }, placements);
		// The loss stopped the music but kept the player's setting.
		Assert.Contains("<isMusic>true</isMusic>", host.Saved());

		// With the network reported unreachable, both social buttons show the connection pop-up
		// instead of opening a link or the leaderboard.
		host.Env["UNITY_INTERNET_REACHABILITY"] = "NotReachable";
		output = host.Run("Menu", "wait 0.3", "press MenuController.options", "press MenuController.faceBtn", "dump connectPrefab",
			"key Escape", "press MenuController.leaderboardBtn", "dump connectPrefab");
		Clean(output);
		Assert.Equal(2, Regex.Matches(output, "textMesh \\(0,19,0\\) \\| tk2dTextMesh \"No internet connection\"").Count);
		Assert.DoesNotContain("open url", output);
		Assert.DoesNotContain("leaderBoardWindow", output);
	}

	[Fact]
	public void ProfileSurvivesARestartAndEveryShownTextIsLocalised() {
		// A profile seeded with coins, lives, progress and a best score, with the comic already
		// seen, so the second run is not interrupted by it.
		using var host = new TestHost().Profile("coin=60", "globalHp=5", "passed=3", "bestScore=300", "isComixShown=true");
		string output = host.Run("Menu", "wait 0.3", "press MenuController.menuShopButton", "wait 0.1", "press BonusShelves/4/BuyButton",
			"press MenuController.closeSuccessfullBuyPopup", "press ShopController.skinTab", "press Skins/SkinEng/SkinEngBuy");
		Clean(output);
		// Turns one tutorial flag true by hand, so the round trip below must also keep such a
		// flag.
		host.Edit("<TutorialType>eMineMarker</TutorialType>\\s*</key>\\s*<value>\\s*<boolean>false", "<TutorialType>eMineMarker</TutorialType></key><value><boolean>true");
		string before = host.Saved();
		Assert.Contains("<boolean>true</boolean>", before);

		// The second start reads the profile back; every screen is shown once.
		output = host.Run("Menu", "wait 0.3", "dump", "press MenuController.campaign", "dump", "press MenuController.campaignMode", "dump",
			"press MenuController.achievButton", "wait 0.1", "dump", "key Escape", "press MenuController.mapLeaderboardBtn", "dump", "key Escape",
			"press MenuController.levelInventory", "dump", "press MenuController.navigateShop", "wait 0.1", "dump",
			"press ShopController.skinTab", "wait 0.1", "dump", "press Skins/SkinBint/SkinBintBuy", "wait 0.1", "dump",
			"press SuperShopClose", "key Escape", "key Escape", "key Escape", "press MenuController.campaign",
			"press MenuController.puzzleMode", "press MenuController.randomButton", "dump", "press MenuController.closePopup", "key Escape",
			"key Escape", "press MenuController.options", "dump");
		Clean(output);
		Assert.Contains("\"3 / 30\"", output);
		Assert.Contains("Icon (0,0,0) | tk2dSprite bonusMask", output);
		Assert.Contains("SkinEngSelect (0.5,60,3) | tk2dButton", output);
		// Whitespace is removed before the comparison, so only a change in content fails it, not a
		// change in layout.
		Assert.Equal(Regex.Replace(before, @"\s", ""), Regex.Replace(host.Saved(), @"\s", ""));

		// Every text on screen is made of the strings file's texts, numbers and signs (the leaderboard's
		// "You" is the code's own).
		string[] texts = System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "localization.json")))
			.RootElement.EnumerateObject().Select(p => p.Value.GetString()).Append("You").Where(s => s.Length > 0).OrderByDescending(s => s.Length).ToArray();
		// The distinct texts of every text mesh dumped during the tour.
		string[] shown = Regex.Matches(output, "tk2dTextMesh \"([^\"]*)\"").Select(m => m.Groups[1].Value).Distinct().ToArray();
		Assert.Contains("BODY ARMOR", shown);
		foreach (string text in shown) {
			// Each known text is replaced by a space, ignoring case. For example, "3 / 30" has no
			// letters at all, while a text built from file strings leaves only spaces, digits and
			// signs.
			string rest = texts.Aggregate(text, (s, t) => Regex.Replace(s, Regex.Escape(t), " ", RegexOptions.IgnoreCase));
			Assert.False(Regex.IsMatch(rest, "[A-Za-z]"), "not from the strings file: " + text);
		}

		// A profile that can't be read is started afresh.
		File.WriteAllText(Path.Combine(host.DataPath, "player.xml"), "<PlayerInfo");
		output = host.Run("Menu", "wait 0.3", "press MenuController.campaign", "dump campaignProgressText");
		Clean(output);
		Assert.Contains("\"0 / 30\"", output);
		Assert.Contains("<coin>10</coin>", host.Saved());
	}
}
