using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The game scene's bonus offers, hazards, the win, the pause menu, the statistics, the random and
/// survival modes, the tutorials.
/// </summary>
public class GameHazardsAndScreensTests {
	/// <summary>
	/// Walks until a grey icon (a bonus the player lacks) hangs over a cell, and taps it.
	/// </summary>
	static (Game game, string popup, int row, int column) TapGreyIcon(TestHost host) {
		Game game = new Game(host);
		for (int i = 0; i < 20; i++) {
			Match icon = Regex.Match(game.Do("dump Piece0"), @"BonusIcon L12 \((\d+),0.8,(\d+)\) [^\n]*BW");
			if (icon.Success) {
				int row = int.Parse(icon.Groups[2].Value), column = int.Parse(icon.Groups[1].Value);
				return (game, game.Do($"tap {row} {column}", "wait 0.3", "dump PopupUI"), row, column);
			}
			game.Step();
		}
		throw new Exception("no grey icon met");
	}

	[Fact]
	public void GreyIconOffersItsBonusWhiteButtonBuysItRedOpensTheShop() {
		using (var host = new TestHost().Profile("gameMode=eRandom", "tutorials=seen", "coin=200")) {
			var (game, popup, row, column) = TapGreyIcon(host);
			using var _ = game;
			int price = int.Parse(Regex.Match(popup, "WhitePriceText [^\n]*\"(\\d+)\"").Groups[1].Value);
			Assert.DoesNotContain("RedBuyButton", popup);
			string output = game.Do("press PopupUI.WhiteBuyButton", "wait 0.3", $"dump Cell{row}_{column}");
			Assert.Contains("HIDE_POPUP", output);
			Assert.Matches(@"BonusIcon L12 [^\n]*tk2dSprite bonus[A-Za-z]+ \|", output);
			// Paid from the purse (coins found on the way add a few).
			int coin = int.Parse(Regex.Match(host.Saved(), "<coin>(\\d+)").Groups[1].Value);
			Assert.InRange(coin, 200 - price, 199);
			Assert.DoesNotContain("Exception", game.Log.ToString());
		}
		using (var host = new TestHost().Profile("gameMode=eRandom", "tutorials=seen", "coin=0")) {
			var (game, popup, _, _) = TapGreyIcon(host);
			using var __ = game;
			Assert.Contains("RedBuyButton", popup);
			string output = game.Do("press PopupUI.RedBuyButton", "wait 0.3", "dump SuperShopSwipe");
			Assert.Contains("tk2dTextMesh \"$0.99\"", output);
			output = game.Do("press SuperShopClose", "press PopupClose", "wait 0.3", "dump PopupUI");
			Assert.Contains("error: dump PopupUI: no active object", output);
			Assert.DoesNotContain("Exception", game.Log.ToString());
		}
	}

	/// <summary>
	/// Walks (arrow keys) onto a poisoned cell while the cloud is there, stands, and returns the
	/// health before and after standing, or null when the cloud went first.
	/// </summary>
	static (string before, string after, string player)? StandInGas(Game game) {
		bool steppedIn = false;
		for (int i = 0; i < 60; i++) {
			string dump = game.Do("dump Piece0", "dump Hp");
			var gas = Regex.Matches(dump, @"poison \((\d+),0.2,(\d+)\) \| ParticleSystem on").Select(m => (row: int.Parse(m.Groups[2].Value), column: int.Parse(m.Groups[1].Value))).ToList();
			if (steppedIn && gas.Contains((game.Row, game.Column))) {
				string before = Regex.Match(dump, "Hp [^\n]*").Value;
				string after = game.Do("wait 2.2", "dump Hp", "dump Player");
				return Regex.IsMatch(game.Do($"dump Cell{game.Row}_{game.Column}"), "poison [^\n]*ParticleSystem on")
					? (before, Regex.Match(after, "Hp [^\n]*").Value, after) : null;
			}
			if (gas.Count == 0) {
				game.Do("wait 1");
				continue;
			}
			var target = gas.OrderBy(g => Math.Abs(g.row - game.Row) + Math.Abs(g.column - game.Column)).First();
			string key = target.row > game.Row ? "UpArrow" : target.row < game.Row ? "DownArrow" : target.column > game.Column ? "RightArrow" : "LeftArrow";
			game.Do("press PopupClose", "key " + key, "wait 0.4");
			steppedIn = gas.Contains((game.Row, game.Column));
		}
		return null;
	}

	[Fact]
	public void GasPoisonsWithoutTheMaskPlanesAlertAndStrikeObstaclesBlock() {
		// Gas: standing in the cloud costs health every 2 s, unless the mask (from the profile) is put on.
		foreach (bool mask in new[] { false, true }) {
			using var host = new TestHost().Profile("tutorials=seen", "currentLevel=9");
			if (mask) host.Edit("<type>eHelmet</type>", "<type>eMask</type>");
			using var game = new Game(host);
			var stood = StandInGas(game);
			Assert.DoesNotContain("Exception", game.Log.ToString());
			Assert.NotNull(stood);
			if (mask) {
				Assert.Equal(stood.Value.before, stood.Value.after);
				Assert.Matches(@"\n  Mask ", stood.Value.player);
			} else {
				Assert.NotEqual(stood.Value.before, stood.Value.after);
			}
		}
		// The mask hints follow the gas: standing at (10,6) of level 10 beside where the first cloud
		// settles, the poisoned (11,6) has a mask icon while the gas is there, none once it has gone.
		using (var host = new TestHost().Profile("tutorials=seen", "currentLevel=9")) {
			host.Edit("<type>eHelmet</type>", "<type>eMask</type>");
			using var game = new Game(host);
			game.Do(new[] { "1 3", "2 3", "3 3", "4 3", "5 3", "6 4", "7 5", "8 6", "9 6", "10 6" }.SelectMany(c => new[] { "tap " + c, "wait 0.3" }).ToArray());
			Assert.Equal((10, 6), (game.Row, game.Column));
			string dump = "";
			for (int i = 0; i < 15 && !Regex.IsMatch(dump, "poison [^\n]* on"); i++) dump = game.Do("wait 1", "dump Cell11_6");
			Assert.Contains("tk2dSprite bonusMask |", dump);
			for (int i = 0; i < 15 && Regex.IsMatch(dump, "poison [^\n]* on"); i++) dump = game.Do("wait 1", "dump Cell11_6");
			Assert.DoesNotContain("BonusIcon", dump);
		}
		// A plane: the danger alert pauses the game; once closed, the plane strikes 5 s later (4 hp, no helmet).
		using (var host = new TestHost().Profile("tutorials=seen", "currentLevel=10")) {
			host.Edit("<type>eHelmet</type>", "<type>eMask</type>");
			string output = host.Run("Game2", "wait 21", "dump DangerUI", "dump stinger", "wait 3", "dump Hp",
				"press DangerClose", "press stinger", "wait 5.5", "dump Hp", "dump stinger");
			Assert.Contains("DangerUI (0,0,0)", output);
			Assert.Contains("stinger (0,0,0) | tk2dButton | tk2dSprite bonusStingerBW", output);
			Assert.Matches("Hp [^\n]*\"10/10\"[^$]*Hp [^\n]*\"6/10\"", output);
			Assert.Contains("error: dump stinger: no active object", output);
		}
		// With a stinger in stock, its button shoots the plane down before it strikes.
		using (var host = new TestHost().Profile("tutorials=seen", "currentLevel=10")) {
			host.Edit("<type>eHelmet</type>", "<type>eStinger</type>");
			string output = host.Run("Game2", "wait 21", "press DangerClose", "press stinger", "wait 5.5", "dump Hp");
			Assert.Contains("Hp (0,0,0) | tk2dTextMesh \"10/10\"", output);
		}
		// A fence corner: at level 6, (3,4) is fenced below and on its right, so a diagonal step into
		// it from (2,5) is refused.
		using (var host = new TestHost().Profile("tutorials=seen", "currentLevel=5")) {
			using var game = new Game(host);
			string output = game.Do("dump Cell3_4", "dump Cell3_5", "tap 1 3", "wait 0.5", "tap 2 4", "wait 0.5", "tap 2 5", "wait 0.5", "tap 3 4", "wait 0.5");
			Assert.Matches(@"\n  eDown [^$]*\n  eLeft ", output);
			Assert.Equal((2, 5), (game.Row, game.Column));
		}
		// Walls, swamps, rocks, palms, bunkers stop the player.
		using (var host = new TestHost().Profile("gameMode=eRandom", "tutorials=seen")) {
			// Seed 1 draws a random field with no obstacle on the way up.
			host.Env["UNITY_RANDOM_SEED"] = "2";
			using var game = new Game(host);
			for (int i = 0; i < 30 && !"#~".Contains(game.At(game.Row + 1, game.Column)); i++) game.Step();
			Assert.Contains(game.At(game.Row + 1, game.Column), "#~");
			var (r, c) = (game.Row, game.Column);
			game.Do("press PopupClose", "key UpArrow", "wait 0.6");
			Assert.Equal((r, c), (game.Row, game.Column));
			Assert.DoesNotContain("SHOW_GAME_OVER", game.Log.ToString());
		}
	}

	/// <summary>
	/// Walks level 1 straight up to its finish line, after the commands given.
	/// </summary>
	static Game Win(TestHost host, params string[] first) {
		host.Profile("tutorials=seen");
		var game = new Game(host);
		game.Do(first);
		for (int i = 0; i < 12 && !game.Log.ToString().Contains("sound: Win"); i++) game.Step();
		Assert.Contains("sound: Win", game.Log.ToString());
		return game;
	}

	[Fact]
	public void FinishWinsScoresSavesOpensTheNextLevelAndNextShowsTheMap() {
		using var host = new TestHost();
		using Game game = Win(host);
		string output = game.Do("dump WinUI.scoreText", "dump WinUI.earnedCoinsText");
		int coins = int.Parse(Regex.Match(output, "earnedCoinsText [^\n]*\"(\\d+)\"").Groups[1].Value);
		Assert.Matches("scoreText [^\n]*\"SCORE: [1-9]", output);
		Assert.Contains("analytics: level finished first time 1", game.Log.ToString());
		string xml = host.Saved();
		Assert.Matches(@"<levelNumber>0</levelNumber>\s*<state>ePassed</state>\s*<score>[1-9]\d*</score>\s*<stars>[1-3]</stars>", xml);
		Assert.Matches(@"<levelNumber>1</levelNumber>\s*<state>eOpen</state>", xml);
		Assert.Contains($"<coin>{10 + coins}</coin>", xml);
		Assert.Matches(@"<type>eHero</type>(\s*<\w+>\w*</\w+>)*\s*<currentValue>[1-9]", xml);
		output = game.Do("press WinUI.nextButton", "wait 0.5", "dump LevelMap");
		Assert.Contains("MAP_OPENED_HERE", output);
		Assert.Contains("LevelMap (0,0,0) | LevelsView", output);
		Assert.DoesNotContain("Exception", game.Log.ToString());
	}

	[Fact]
	public void EscapePausesAndTheMenuResumesRestartsShowsInventoryHelpAndSavesToggles() {
		using var host = new TestHost().Profile("tutorials=seen", "currentLevel=3");
		string output = host.Run("Game2", "wait 1", "key UpArrow", "wait 1", "key Escape", "dump pauseScore", "dump pauseTimer",
			"dump pauseLevelNumber", "wait 2", "dump pauseTimer", "key UpArrow", "wait 1", "board",
			"press soundButton", "press musicButton", "press PauseHelp", "dump helpPopup", "key Escape", "dump helpPopup",
			"press PauseMainMenu", "dump ConfirmationPopup", "press No", "press PauseResume", "key UpArrow", "wait 1", "board",
			"key A", "dump InventoryUI", "key A", "key Escape", "press PauseInventory", "key Escape", "key Escape", "press PauseRestart",
			"key Return", "wait 1", "board");
		Assert.Matches("pauseScore [^\n]*\"SCORE: [1-9]\\d*\"", output);
		Assert.Matches("pauseTimer [^\n]*(\"0:0[12]\")[^$]*pauseTimer [^\n]*\\1", output);
		Assert.Contains("pauseLevelNumber (0,0,0) | tk2dTextMesh \"LEVEL 4\"", output);
		// The player's row on each board: moved to 1, held there while paused, on to 2 after resuming, 0 after the restart.
		Assert.Equal(new[] { 1, 2, 0 }, Regex.Matches(output, @"\n *(\d+) [^\n]*P").Select(m => int.Parse(m.Groups[1].Value)));
		Assert.Contains("helpPopup (0,0,0)", output);
		Assert.Contains("HIDE_HELP", output);
		Assert.Contains("Question (0,0,0) | tk2dSprite UiConfirmMainMenu", output);
		Assert.Contains("InventoryUI (0,0,0) | InventoryView", output);
		Assert.Contains("HIDE_PAUSE_OPEN_INVENTORY", output);
		Assert.Contains("RESTART", output);
		Assert.Contains("<isSound>false</isSound>", host.Saved());
		Assert.Contains("<isMusic>false</isMusic>", host.Saved());
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void StatisticsListOpensFromTheWinAndTheGameOverViews() {
		using (var host = new TestHost()) {
			// A flag put up on the way adds a fourth row of entries, so the list scrolls.
			using Game game = Win(host, "rtap 5 0");
			string output = game.Do("press WinUI.statButton", "dump WinUI", "drag 480 100 480 500", "wait 1", "dump WinUIStats",
				"key Escape", "dump WinUIStats");
			Assert.Matches("OPENED CELLS : [1-9]", output);
			// Swiped up to its end: the first row is out of sight above, the scroll bar at its far end.
			Assert.Matches(@"StattisticScroll \(0,1,0\)[^$]*Block \(0,0.3,1\)", output);
			Assert.Contains("HEALTH REMAINED", output);
			Assert.Contains("EARNED COINS", output);
			Assert.Contains("CLOSE_WIN_STATISTIC", output);
			Assert.Contains("error: dump WinUIStats: no active object", output);
		}
		using (var host = new TestHost().Profile("tutorials=seen")) {
			string output = host.Run("Game2", "wait 1", "send UiController showGameOverView", "wait 0.5", "press GameOverUI.statButton", "dump GameOverUI");
			Assert.Contains("SHOW_GAME_OVER", output);
			Assert.Matches("GameOverUIStats [^\n]*StatisticSwipe", output);
			Assert.DoesNotContain("Exception", output);
		}
	}

	[Fact]
	public void RandomAndSurvivalBuildTheirFieldsAndCountTheLines() {
		using (var host = new TestHost().Profile("gameMode=eRandom", "tutorials=seen")) {
			string output = host.Run("Game2", "wait 1", "board");
			// Three pieces of 16 rows, the finish line above them, 11 columns.
			Assert.Matches(@"\n 48 \d{11}\r?\n 47 ", output);
			Assert.Matches(@"\n  0 [^\n]*P", output);
		}
		using (var host = new TestHost().Profile("gameMode=eSurvival", "tutorials=seen")) {
			using var game = new Game(host);
			// Two pieces of 16 rows to begin with.
			string board = game.Do();
			Assert.StartsWith(" 31 ", board);
			Assert.DoesNotContain("\n 32 ", board);
			game.Step();
			game.Step();
			Assert.Matches("_lineProgressText [^\n]*\"[23]\"", game.Do("dump _lineProgressText"));
			Assert.DoesNotContain("Exception", game.Log.ToString());
		}
		// The best random score: a first game's end raises it to the score shown; a lower one keeps it.
		using (var host = new TestHost().Profile("gameMode=eRandom", "tutorials=seen", "randomScore=1")) {
			int score = PlayToTheEnd(host);
			Assert.Contains($"<randomScore>{score}</randomScore>", host.Saved());
			host.Edit($"<randomScore>{score}<", "<randomScore>99999<");
			PlayToTheEnd(host);
			Assert.Contains("<randomScore>99999</randomScore>", host.Saved());
		}
	}

	/// <summary>
	/// Walks until the level is lost or won, leaves for the menu (which saves), and returns the
	/// score the end view showed.
	/// </summary>
	static int PlayToTheEnd(TestHost host) {
		using Game game = new Game(host);
		for (int i = 0; i < 60; i++) {
			game.Step();
			string log = game.Log.ToString();
			if (log.Contains("SHOW_GAME_OVER") || log.Contains("sound: Win")) {
				string view = log.Contains("sound: Win") ? "WinUI" : "GameOverUI";
				string output = game.Do("wait 1", $"dump {view}.scoreText", view == "WinUI" ? "press WinUI.downMenuButton" : "press GameOverUI.menuButton", "wait 1");
				Assert.DoesNotContain("Exception", game.Log.ToString());
				return int.Parse(Regex.Match(output, "scoreText [^\n]*\"SCORE: (\\d+)\"").Groups[1].Value);
			}
		}
		throw new Exception("no game ended");
	}

	[Fact]
	public void TutorialShowsItsPictureTheFirstTimeOnly() {
		using var host = new TestHost().Profile("currentLevel=9");
		string output = host.Run("Game2", "wait 1", "dump TutorialPopup", "key UpArrow", "wait 1", "board", "press TutorialClose", "wait 0.5", "dump TutorialPopup", "key UpArrow", "wait 1", "board");
		Assert.Contains("TutorialWindow (0,0,0) | tk2dSprite eGasCloud", output);
		// Paused under the tutorial: the first step waits until it is closed.
		Assert.Matches(@"\n  0 [^\n]*P[^$]*\n  1 [^\n]*P", output);
		Assert.Matches(@"<TutorialType>eGasCloud</TutorialType>\s*</key>\s*<value>\s*<boolean>true", host.Saved());
		output = host.Run("Game2", "wait 1", "dump TutorialPopup");
		Assert.DoesNotContain("TutorialWindow", output);
		Assert.DoesNotContain("Exception", output);
	}
}
