/*
 * Drives a running Player through hits, healing, bonuses and scoring and checks the resulting
 * numbers. StartLevel loads level 0 and confirms 10 hp, so damage is counted from there. Bonus
 * tests combine the level's Inventory with PlayerInfo's saved stock and read the stock back after
 * ForgetProfile. The survival test sets the mode and tutorials before LoadGame, then moves across
 * piece boundaries and runs the engine so each move plays out.
 */
using Xunit;

/// <summary>
/// The player in the Game2 scene at level 0: hits, healing, the inventory over the level and the
/// saved stock, and achievement ranks. A fresh profile holds 3 chainsaws, a helmet and a medkit.
/// </summary>
public class RulesPlayerTests : InProcess {
	static Player StartLevel() {
		LoadGame(0);
		Player player = GameFacade.instance.player;
		Assert.Equal(10f, player.currentHp);
		return player;
	}

	[Fact]
	public void HelmetInTheStockThenTheWornHelmetAbsorbAHitButEachHitCostsAStar() {
		Player player = StartLevel();
		// With no helmet worn, the stock's helmet takes the hit: hp stays 10 and the stock loses
		// it.
		player.hit(4, Player.HitType.eOther);
		Assert.Equal(10f, player.currentHp);
		Assert.Null(PlayerInfo.instance.getBonus(BonusType.eHelmet));
		player.helmet = true;
		player.hit(4, Player.HitType.eSniper);
		Assert.False(player.helmet);
		Assert.Equal(10f, player.currentHp);
		// Only this third hit lowers hp: 10 - 4 = 6.
		player.hit(4, Player.HitType.eOther);
		Assert.Equal(6f, player.currentHp);
		Assert.Equal(0, player.stars);
		Assert.Equal(-10, player.getScore(Player.ScoreType.eDamage));
	}

	[Fact]
	public void ArmourHalvesDamageForFourHitsAndGasIgnoresHelmetAndArmour() {
		Player player = StartLevel();
		// Removing the stock helmet keeps it from absorbing the hits below.
		PlayerInfo.instance.deleteBonus(BonusType.eHelmet);
		player.addBonus(typeof(BulletproofBonus));
		player.helmet = true;
		player.hit(2, Player.HitType.eGas);
		Assert.Equal(8f, player.currentHp);
		Assert.True(player.helmet && player.armor);
		player.helmet = false;
		// Four armoured hits of 1 cost 0.5 each, so 8 - 2 = 6; after that the armour is gone and a
		// hit of 1 costs the full 1.
		for (int hit = 1; hit <= 4; hit++) {
			Assert.True(player.armor);
			player.hit(1, Player.HitType.eOther);
		}
		Assert.Equal(6f, player.currentHp);
		Assert.False(player.armor);
		player.hit(1, Player.HitType.eOther);
		Assert.Equal(5f, player.currentHp);
	}

	[Fact]
	public void GasSettlingOnTheStandingPlayerPutsACarriedMaskOn() {
		Player player = StartLevel();
		player.addBonus(typeof(MaskBonus));
		GameFacade.instance.playerController.cell.isPosion = true;
		UnityEngine.Engine.Run(2.5f);
		Assert.True(player.mask);
		Assert.Equal(10f, player.currentHp);
		Assert.False(player.inventory.isContainBonus(typeof(MaskBonus)));
	}

	[Fact]
	public void HealingStopsAtTheMaximumAndHpStopsAtZero() {
		Player player = StartLevel();
		PlayerInfo.instance.deleteBonus(BonusType.eHelmet);
		player.hit(4, Player.HitType.eOther);
		// Healing from 6 stops at the maximum of 10, and a big mine's damage stops at 0.
		player.heal(GameOptionInfo.instance.firstAidHealing);
		Assert.Equal(10f, player.currentHp);
		player.hit(GameOptionInfo.instance.bigMineDamege, Player.HitType.eOther);
		Assert.Equal(0f, player.currentHp);
	}

	[Fact]
	public void InventoryCountsTheLevelsBonusesWithTheSavedStockAndSpendsTheLevelsFirst() {
		Player player = StartLevel();
		Inventory inventory = player.inventory;
		player.addBonus(typeof(ChainsawBonus));
		player.addBonus(typeof(GrenadeBonus));
		player.addBonus(typeof(GrenadeBonus));
		// 4 is the stock's 3 chainsaws plus the one picked up in the level.
		Assert.Equal(4, inventory.getBonusCount(typeof(ChainsawBonus)));
		Assert.False(inventory.isContainBonus(typeof(NipperBonus)));
		inventory.calculateScore();
		// 3 counts only the bonuses gained in the level, one chainsaw and two grenades, not the
		// saved stock.
		Assert.Equal(3 * GameConstants.ScoreTypeToInt[Player.ScoreType.eUnusedBonuses], player.getScore(Player.ScoreType.eUnusedBonuses));

		player.deleteBonus(typeof(ChainsawBonus));
		player.deleteBonus(typeof(ChainsawBonus));
		Assert.Equal(2, inventory.getBonusCount(typeof(ChainsawBonus)));
		ForgetProfile();
		// The level's chainsaw went first, so the stock lost only one of its 3.
		Assert.Equal(2, PlayerInfo.instance.getBonus(BonusType.eChainsaw).GetCount());
		Assert.Equal(2, inventory.getBonusCount(typeof(GrenadeBonus)));
	}

	[Fact]
	public void AchievementsRiseThroughTheirRanksScoreEachRankAndNeverFall() {
		Player player = StartLevel();
		PlayerInfo info = PlayerInfo.instance;
		info.addAchievProgress(AchievementType.eBomber, 1);
		Assert.Equal(AchievementState.eClosed, info.getAchiev(AchievementType.eBomber).state);
		info.addAchievProgress(AchievementType.eBomber, 1);
		Assert.Equal(AchievementState.eOpenFirst, info.getAchiev(AchievementType.eBomber).state);
		info.addAchievProgress(AchievementType.eBomber, 3);
		Assert.Equal(AchievementState.eOpenSecond, info.getAchiev(AchievementType.eBomber).state);
		info.setAchievProgress(AchievementType.eBomber, 0);
		Assert.Equal(AchievementState.eOpenSecond, info.getAchiev(AchievementType.eBomber).state);
		info.addAchievProgress(AchievementType.eHero, 30);
		Assert.Equal(AchievementState.eOpenThird, info.getAchiev(AchievementType.eHero).state);
		Assert.Equal(100, player.getScore(Player.ScoreType.eFirstAchiev));
		Assert.Equal(200, player.getScore(Player.ScoreType.eSecondAchiev));
		Assert.Equal(150, player.getScore(Player.ScoreType.eThirdAchiev));
		// 5 counts the opened ranks: two for eBomber and three for eHero.
		Assert.Equal(5, info.getOpenAchiev());

		info.GetLevel(0).state = LevelState.ePassed;
		info.addAchievProgress(AchievementType.eMiser, 15);
		Assert.Equal(0, info.getAchiev(AchievementType.eMiser).currentValue);
	}

	[Fact]
	public void SurvivalRowsScoreAcrossThePiecesAfterTheFirstIsDropped() {
		PlayerInfo.instance.gameMode = GameMode.eSurvival;
		foreach (TutorialType type in System.Enum.GetValues(typeof(TutorialType))) PlayerInfo.instance.setTutorialState(type, true);
		LoadGame(0);
		Player player = GameFacade.instance.player;
		PlayerController controller = GameFacade.instance.playerController;
		// From the last row of a piece, a step up into the next one's first row: the second such
		// step enters the third piece and drops the first.
		for (int piece = 1; piece <= 2; piece++) {
			int score = player.getScore(Player.ScoreType.eOpenLines);
			// Row 15 is the last row of a 16-row piece; moving up from it enters the next piece.
			controller.changeCellPosition(15, 0);
			controller.moveUp(new UnityEngine.Vector2(0, 1));
			UnityEngine.Engine.Run(1f);
			Assert.Equal(score + GameConstants.ScoreTypeToInt[Player.ScoreType.eOpenLines], player.getScore(Player.ScoreType.eOpenLines));
		}
		Assert.Equal(2 * 16, player.openLine);
	}
}
