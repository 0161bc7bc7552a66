using UnityEngine;
using Xunit;

/// <summary>
/// The saved profile (PlayerInfo): every record back from player.xml, the 9 bonus kinds, and a
/// purchase through the super shop with the store answering.
/// </summary>
public class RulesProfileTests : InProcess {
	[Fact]
	public void ProfileSavesAndLoadsEveryRecord() {
		PlayerInfo info = PlayerInfo.instance;
		info.coin = 77;
		info.globalHp = 5;
		info.currentLevel = 12;
		info.lastComplete = 11;
		info.surviveScore = 300;
		info.surviveScore = 400;
		info.randomScore = 250;
		info.bestScore = 999;
		info.addSkin(SkinType.eTalib);
		info.ChangeSkin(SkinType.eTalib);
		info.IsOpenSurvival = true;
		info.isMusic = false;
		info.isComixShown = true;
		info.gameMode = GameMode.eRandom;
		info.PurchasedCoins = 125;
		info.facebookId = "fb1";
		info.GetLevel(3).state = LevelState.ePassed;
		info.GetLevel(3).score = 1234;
		info.GetLevel(3).stars = 2;
		info.GetLevel(3).time = 61.5f;
		info.GetLevel(3).LevelFailedSecondTime = true;
		info.getAchiev(AchievementType.eCollector).currentValue = 21;
		info.AddBonus(BonusType.eGrenade);
		info.setTutorialState(TutorialType.eSwamp, true);
		info.Save();

		ForgetProfile();
		PlayerInfo loaded = PlayerInfo.instance;
		Assert.NotSame(info, loaded);
		Assert.Equal((77, 5, 12, 11, 2), (loaded.coin, loaded.globalHp, loaded.currentLevel, loaded.lastComplete, loaded.zone));
		Assert.Equal((400, 300, 250, 999), (loaded.surviveScore, loaded.prevSurviveScore, loaded.randomScore, loaded.bestScore));
		Assert.Equal((SkinType.eTalib, SkinType.eTalib, 2), (loaded.currentSkin, loaded.OriginalSkin, loaded.Skins.Count));
		Assert.Equal((true, false, true, GameMode.eRandom), (loaded.IsOpenSurvival, loaded.isMusic, loaded.isComixShown, loaded.gameMode));
		Assert.Equal((125, "fb1"), (loaded.PurchasedCoins, loaded.facebookId));
		Assert.Equal(33, loaded.levels.Count);
		Level level = loaded.GetLevel(3);
		Assert.Equal((LevelState.ePassed, 1234, 2, 61.5f, true), (level.state, level.score, level.stars, level.time, level.LevelFailedSecondTime));
		Assert.Equal(LevelState.eOpen, loaded.GetLevel(0).state);
		Achievement collector = loaded.getAchiev(AchievementType.eCollector);
		Assert.Equal((21, AchievementState.eOpenSecond), (collector.currentValue, collector.state));
		Assert.Equal(15, loaded.achievement.Count);
		Assert.Equal(1, loaded.getBonus(BonusType.eGrenade).GetCount());
		Assert.Equal(3, loaded.getBonus(BonusType.eChainsaw).GetCount());
		Assert.True(loaded.getTutorialState(TutorialType.eSwamp));
		Assert.False(loaded.getTutorialState(TutorialType.eWall));
		Assert.Equal(7, loaded.getSuperShopGoods().Count);
	}

	[Fact]
	public void StockHoldsAtMostNineBonusKindsAndTenOfAKind() {
		PlayerInfo info = PlayerInfo.instance;
		MenuController.isOverlimit = false;
		BonusType[] kinds = { BonusType.eArmor, BonusType.eMask, BonusType.eNipper, BonusType.eBoot, BonusType.eGrenade, BonusType.eStinger };
		foreach (BonusType kind in kinds) {
			Assert.True(info.AddBonus(kind));
		}
		Assert.Equal(9, info.getGlobalInventory().Count);
		Assert.False(info.AddBonus(BonusType.eBlende));
		Assert.True(MenuController.isOverlimit);
		Assert.Null(info.getBonus(BonusType.eBlende));
		for (int count = 2; count <= 10; count++) {
			Assert.True(info.AddBonus(BonusType.eMask));
		}
		Assert.False(info.AddBonus(BonusType.eMask));
		info.deleteBonus(BonusType.eHelmet);
		Assert.True(info.AddBonus(BonusType.eBlende));
		Assert.Equal(9, info.getGlobalInventory().Count);
	}

	[Fact]
	public void SuperShopGrantsAGoodOnlyWhenTheStorePaysForIt() {
		LoadGame(0);
		int coins = PlayerInfo.instance.coin;
		SuperShopController card = new GameObject("Card").AddComponent<SuperShopController>();
		card.setGood(PlayerInfo.instance.getSuperShopGoods()[0]);
		card.GetComponent<tk2dButton>().Press();
		Engine.Step();
		Assert.Equal(coins, PlayerInfo.instance.coin);
		Assert.False(SuperShopController.isWaitingForPurchase);
		Assert.Null(GameObject.Find("WaitBack"));

		InAppStore.AnswerPaid = true;
		card.GetComponent<tk2dButton>().Press();
		Engine.Step();
		Assert.Null(GameObject.Find("WaitBack"));
		ForgetProfile();
		Assert.Equal(coins + 25, PlayerInfo.instance.coin);
	}
}
