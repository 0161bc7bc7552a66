using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The game scene's field: the level's start, walking, mines, flags, the scanner, bonuses found
/// and used.
/// </summary>
public class GameFieldTests {
	[Fact]
	public void CampaignLevelStartsFromTheProfilesCurrentLevel() {
		using var host = new TestHost().Profile("currentLevel=10", "zone=2", "currentSkin=eSwag");
		string output = host.Run("Game2", "wait 1", "board", "dump GameUI", "dump Player");
		// Level 11 of the levels file: 11 columns, 18 rows and the finish line; zone 2 adds a life.
		Assert.Matches(@"\n 18 00000000000\r?\n 17 \.{11}\r?\n", output);
		Assert.Matches(@"\n  0 \.*P\.*\r?\n", output);
		Assert.Contains("Score (0,0,0) | tk2dTextMesh \"0\"", output);
		Assert.Contains("Hp (0,0,0) | tk2dTextMesh \"11/11\"", output);
		// The sapper wears the profile's skin.
		Assert.Matches(@"Player [^\n]*tk2dSprite eSwag", output);
		Assert.DoesNotContain("Exception", output);
		Assert.DoesNotContain("level finished", output);
	}

	[Fact]
	public void WalkingOpensCellsAndLightsTheArrows() {
		using var host = new TestHost();
		using var game = new Game(host);
		int start = game.Column;
		Assert.Equal(0, game.Row);
		game.Do("key UpArrow", "wait 1");
		Assert.Equal((1, start), (game.Row, game.Column));
		Assert.True(char.IsDigit(game.At(0, start)), game.Log.ToString());
		// Walk on until an open zero lies two or more cells away, then tap it: the player walks there.
		(int row, int column) zero = default;
		for (int i = 0; i < 30 && zero == default; i++) {
			game.Explore(false);
			zero = game.Rows.Where(r => r.Key < 10).SelectMany(r => Enumerable.Range(0, 9).Select(c => (row: r.Key, column: c)))
				.FirstOrDefault(p => game.At(p.row, p.column) == '0' && Math.Max(Math.Abs(p.row - game.Row), Math.Abs(p.column - game.Column)) >= 2);
		}
		Assert.NotEqual(default, zero);
		string output = game.Do($"tap {zero.row} {zero.column}", "wait 4", "dump Player");
		Assert.Equal(zero, (game.Row, game.Column));
		// A zero's hidden neighbours are safe: each is lit green and has its arrow.
		var hidden = game.Around(zero.row, zero.column).Where(p => game.At(p.row, p.column) == '.').ToList();
		foreach (var (row, column) in hidden) {
			Assert.Contains($"Arrow{column - zero.column},{row - zero.row} ", output);
			Assert.Contains("\n  Greenlight", game.Do($"dump Cell{row}_{column}"));
		}
		Assert.Equal(hidden.Count, Regex.Matches(output, "  Arrow").Count);
		Assert.DoesNotContain("Exception", game.Log.ToString());
	}

	[Fact]
	public void MinesHurtTheHelmetTakesABlastTheMedkitHealsUntilTheGameIsOver() {
		// Level 25 has mines enough for the helmet, a heal and the blasts after it.
		using var host = new TestHost().Profile("currentLevel=24", "tutorials=seen");
		using var game = new Game(host);
		string output = "";
		for (int i = 0; i < 80 && !output.Contains("BombedGround"); i++) {
			output = game.Explore(true) + game.Do("dump __GameController", "dump Hp");
		}
		// Ten hit points, four a mine; the profile's helmet takes the first blast whole.
		Assert.Contains("Hp (0,0,0) | tk2dTextMesh \"10/10\"", output);
		for (int i = 0; i < 80 && !output.Contains("6/10"); i++) output = game.Explore(true) + game.Do("dump Hp");
		Assert.Contains("Hp (0,0,0) | tk2dTextMesh \"6/10\"", output);
		output = game.Do("wait 2", "press heal", "dump Hp");
		Assert.Contains("sound: Heal", output);
		Assert.Contains("Hp (0,0,0) | tk2dTextMesh \"10/10\"", output);
		for (int i = 0; i < 80 && !Regex.IsMatch(output, "(?m)^GameOverUI "); i++) {
			output = game.Explore(true) + game.Do("dump GameUI", "dump GameOverUI");
		}
		string log = game.Log.ToString();
		Assert.True(Regex.IsMatch(output, "(?m)^GameOverUI "), log);
		Assert.Contains("Hp (0,0,0) | tk2dTextMesh \"0/10\"", log);
		Assert.Contains("completed=False", log);
		Assert.True(Regex.Matches(game.Do("dump __GameController"), "BombedGround").Count >= 3, log);
		Assert.Contains("<globalHp>2</globalHp>", host.Saved());
		Assert.DoesNotContain("Exception", log);
	}

	[Fact]
	public void FlagsAndQuestionMarksComeAndGo() {
		// Level 7 has walls, whose grenade icons must outlive a flag put up and taken down nearby.
		using var host = new TestHost().Profile("currentLevel=6");
		using var game = new Game(host);
		int row = game.Row + 1, column = game.Column;
		int far = game.Row + 3;
		int icons = Regex.Matches(game.Do("dump __GameController"), "BonusIcon").Count;
		game.Do($"rtap {far} {column}");
		Assert.Equal('F', game.At(far, column));
		game.Do($"rtap {far} {column}", "wait 0.2");
		Assert.Equal('.', game.At(far, column));
		Assert.Equal(icons, Regex.Matches(game.Do("dump __GameController"), "BonusIcon").Count);
		game.Do("key X", "wait 0.2", $"tap {row} {column}");
		Assert.Equal('F', game.At(row, column));
		game.Do("key X", "wait 0.2", $"tap {row} {column}");
		Assert.Equal('.', game.At(row, column));
		game.Do("key Z", "wait 0.2", $"tap {row} {column}");
		Assert.Equal('?', game.At(row, column));
		game.Do("key Z", "wait 0.2", $"tap {row} {column}");
		Assert.Equal('.', game.At(row, column));
		Assert.Equal(0, game.Row);
		Assert.DoesNotContain("Exception", game.Log.ToString());
	}

	[Fact]
	public void ScannerDeminesFlaggedMines() {
		using var host = new TestHost();
		using var game = new Game(host);
		// Walk until an open number has exactly that many hidden neighbours: they are its mines.
		(int row, int column) spot = default;
		List<(int row, int column)> mines = null;
		for (int i = 0; i < 60 && mines == null; i++) {
			game.Explore(false);
			foreach (var row in game.Rows.Where(r => r.Key < 10)) {
				for (int c = 0; c < row.Value.Length && mines == null; c++) {
					var hidden = game.Suspects(row.Key, c);
					if (row.Value[c] > '0' && row.Value[c] <= '9' && hidden.Count == row.Value[c] - '0' && hidden.All(p => game.At(p.row, p.column) == '.')) {
						spot = (row.Key, c);
						mines = hidden;
					}
				}
			}
		}
		Assert.True(mines != null, game.Log.ToString());
		string output = game.Do($"tap {spot.row} {spot.column}", "wait 4", "key Space", "wait 0.5");
		Assert.Equal(spot, (game.Row, game.Column));
		Assert.True(output.Contains("sound: Error"), game.Log.ToString());
		int score = int.Parse(Regex.Match(game.Do("dump Score"), "\"(\\d+)\"").Groups[1].Value);
		output = game.Do(mines.Select(m => $"rtap {m.row} {m.column}").Concat(new[] { "wait 0.5", "key Space", "wait 1", "dump Score" }).ToArray());
		Assert.Equal(mines.Count, Regex.Matches(output, "sound: DeminedMine").Count);
		Assert.Contains("sound: Radar", output);
		Assert.True(int.Parse(Regex.Match(output, "Score .*\"(\\d+)\"").Groups[1].Value) >= score + 10 * mines.Count, output);
		// Every neighbour but the demined mines is open now.
		Assert.All(game.Around(spot.row, spot.column), p => Assert.True(mines.Contains(p) || game.At(p.row, p.column) != '.', output));
		Assert.DoesNotContain("Exception", game.Log.ToString());
	}

	[Fact]
	public void FoundBonusesFillTheInventoryAndOpenTheirPopup() {
		using var host = new TestHost().Profile("currentLevel=1");
		using var game = new Game(host);
		string output = "";
		for (int i = 0; i < 150 && !output.Contains("SHOW_POPUP"); i++) output = game.Explore(false);
		Assert.True(output.Contains("SHOW_POPUP"), game.Log.ToString());
		output = game.Do("dump popupNameText", "dump healCountLabel");
		// Level 2 hides medkits and coins: a medkit joins the profile's one in the level's inventory.
		Assert.Matches("popupNameText .*\"(MEDKIT|COINS?)\"", output);
		if (output.Contains("MEDKIT")) Assert.Contains("healCountLabel (0,0,0) | tk2dTextMesh \"2\"", output);
		bool coin = !output.Contains("MEDKIT");
		output = game.Do("press PopupClose", "wait 0.5");
		Assert.Contains("HIDE_POPUP", output);
		// A coin goes to the purse, saved when the pause menu leads back to the main menu.
		game.Do("key Escape", "press PauseMainMenu");
		Assert.Contains($"<coin>{(coin ? 11 : 10)}</coin>", host.Saved());
		Assert.DoesNotContain("Exception", game.Log.ToString());
	}

	[Fact]
	public void IconsOverCellsUseTheStockedBonuses() {
		// Level 7 has walls (grenade), level 6 fences (wire cutters, the icon on the fenced edge),
		// level 13 a ring of gates (key). Tutorials seen, three of the bonus and a helmet in stock.
		foreach (var (level, type, sprite, name) in new[] { (6, "eGrenade", "bonusGrenade", "grenade"), (5, "eNipper", "bonusNipper", "nippers"), (12, "eKey", "bonusKey", "key") }) {
			using var host = new TestHost().Profile("currentLevel=" + level, "tutorials=seen");
			host.Edit("<Bonuses>.*</Bonuses>", $"<Bonuses><GlobalBonus><type>{type}</type><count>3</count></GlobalBonus>"
				+ "<GlobalBonus><type>eHelmet</type><count>1</count></GlobalBonus></Bonuses>");
			using var game = new Game(host);
			// Walk until the bonus's icon (not the grey one) hangs over a cell near the player.
			(int row, int column) cell = default, last = default;
			for (int i = 0; i < 80 && cell == default; i++) {
				foreach (string line in game.Do("dump popupNameText", "press PopupClose", "dump __GameController").Split('\n')) {
					Match m = Regex.Match(line, @"^ *Cell(\d+)_(\d+) ");
					if (m.Success) last = (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
					if (cell == default && line.Contains($"tk2dSprite {sprite} |")) cell = last;
				}
				if (cell == default) game.Explore(false);
			}
			Assert.NotEqual(default, cell);
			var (r, c) = cell;
			string before = game.Do("wait 1", $"dump Cell{r}_{c}");
			string after = game.Do(level == 5 ? $"press Cell{r}_{c}/BonusIcon" : $"tap {r} {c}", "wait 2", $"dump Cell{r}_{c}");
			// One icon fewer (a cell may have two fences, each with its icon).
			Assert.Equal(Regex.Matches(before, $"{sprite} \\|").Count - 1, Regex.Matches(after, $"{sprite} \\|").Count);
			// The saved stock drops, unless one found on the way was taken first.
			bool found = Regex.IsMatch(game.Log.ToString(), $"(?i)popupNameText [^\n]*\"{name}\"");
			Assert.Matches($@"<type>{type}</type>\s*<count>{(found ? 3 : 2)}</count>", host.Saved());
			if (level == 5) {
				Assert.Equal(Regex.Matches(before, @"\n  e(Up|Down|Left|Right) ").Count - 1, Regex.Matches(after, @"\n  e(Up|Down|Left|Right) ").Count);
			} else {
				Assert.NotEqual('#', game.At(r, c));
			}
			Assert.DoesNotContain("Exception", game.Log.ToString());
		}
	}

	[Fact]
	public void DynamiteOpensALitNeighbourWhileThePlayerStays() {
		using var host = new TestHost().Profile();
		host.Edit("<type>eHelmet</type>", "<type>eBlende</type>");
		using var game = new Game(host);
		int column = game.Column;
		game.Do("press blende", "wait 0.2", $"tap 1 {column}", "wait 1");
		Assert.Equal((0, column), (game.Row, game.Column));
		Assert.True(char.IsDigit(game.At(1, column)), game.Log.ToString());
		Assert.DoesNotContain("Exception", game.Log.ToString());
	}
}
