/*
 * Exercises PlayerInfo's rules directly: values are set, saved and read back after ForgetProfile,
 * bonus kinds are added up to the stock's limits, and a super shop card is pressed with the store
 * set to pay.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The saved profile (PlayerInfo): its rules across a save, the 9 bonus kinds, and a purchase
/// through the super shop that the store pays for (the unpaid one is the menu's in-app shop job).
/// </summary>
public class RulesProfileTests : InProcess {
	[Fact]
	public void ProfileKeepsTheZoneThePreviousSurvivalBestAndTheFirstLevelOpenAcrossASave() {
		PlayerInfo info = PlayerInfo.instance;
		info.lastComplete = 11;
		info.surviveScore = 300;
		info.surviveScore = 400;
		info.surviveScore = 350;
		info.Save();

		ForgetProfile();
		PlayerInfo loaded = PlayerInfo.instance;
		// lastComplete 11 reads back as zone 2; of 300, 400 and 350 the best, 400, stays, and the
		// best it replaced, 300, becomes prevSurviveScore.
		Assert.Equal((2, 400, 300), (loaded.zone, loaded.surviveScore, loaded.prevSurviveScore));
		Assert.Equal(LevelState.eOpen, loaded.GetLevel(0).state);
	}

	[Fact]
	public void StockHoldsAtMostNineBonusKindsAndTenOfAKind() {
		PlayerInfo info = PlayerInfo.instance;
		MenuController.isOverlimit = false;
		BonusType[] kinds = { BonusType.eArmor, BonusType.eMask, BonusType.eNipper, BonusType.eBoot, BonusType.eGrenade, BonusType.eStinger };
		foreach (BonusType kind in kinds) {
			Assert.True(info.AddBonus(kind));
		}
		// Three kinds were already held, so these six fill all nine.
		Assert.Equal(9, info.getGlobalInventory().Count);
		Assert.False(info.AddBonus(BonusType.eBlende));
		Assert.True(MenuController.isOverlimit);
		Assert.Null(info.getBonus(BonusType.eBlende));
		for (int count = 2; count <= 10; count++) {
			Assert.True(info.AddBonus(BonusType.eMask));
		}
		Assert.False(info.AddBonus(BonusType.eMask));
		info.deleteBonus(BonusType.eHelmet);
		// Deleting the helmet kind frees a slot, so eBlende fits and the count is back at nine.
		Assert.True(info.AddBonus(BonusType.eBlende));
		Assert.Equal(9, info.getGlobalInventory().Count);
	}

	[Fact]
	public void SuperShopGrantsAGoodWhenTheStorePaysForIt() {
		LoadGame(0);
		int coins = PlayerInfo.instance.coin;
		GameObject cardObject = new GameObject("Card");
		// The button is added first so the card can find it.
		cardObject.AddComponent<tk2dButton>();
		SuperShopController card = cardObject.AddComponent<SuperShopController>();
		card.setGood(PlayerInfo.instance.getSuperShopGoods()[0]);
		InAppStore.AnswerPaid = true;
		card.GetComponent<tk2dButton>().Press();
		Engine.Step();
		Assert.Null(GameObject.Find("WaitBack"));
		ForgetProfile();
		Assert.Equal(coins + 25, PlayerInfo.instance.coin);
	}
}
