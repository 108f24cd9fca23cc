/*
 * Checks the data the game loads at start-up and the managers that use it: game data and its save
 * file, texts, sprites, achievements and their rewards, upgrades, clothing and coin packs. Each
 * test loads the Empty scene first. Most tests change state through EventBus pushes or manager
 * calls, then read the result back through the managers' lookups.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// What TestLevel loads at the start and what the managers then do with it.
/// </summary>
public class DataTests
{
	[Fact]
	public void StartUpLoadsTheTemplateTextsAchievmentsAndSprites()
	{
		Play.Scene("Empty");
		GameData data = GameDataManager.GameData;
		Assert.Equal(0, data.Coins);
		// Nine upgrades start at level 0. Equipped ids 1 to 4 give one piece per slot, from head
		// to boots.
		Assert.Equal(9, data.UpgradesProgress.Count(u => u.Level == 0));
		Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { data.EquipedHeadId, data.EquipedChestId, data.EquipedLegsId, data.EquipedBootsId });
		Assert.Equal("Headband", LanguageManager.GetText("SportyHead"));
		// Sprite names carry the language code, so matching "Cup_en" means the language code
		// resolves to "en".
		Assert.Equal("Cup_en", SpriteManager.GetSprite("Cup_" + LanguageManager.LanguageCode).name);
		Assert.NotNull(SpriteManager.GetSprite("Icon_Upgrade_CoinMagnet"));
		Assert.Equal(Enumerable.Range(1, 9), AchievmentManager.Achievments.Select(a => a.SortId));
	}

	[Fact]
	public void QuitSavesTheGameAndTheNextStartLoadsTheSave()
	{
		Play.Scene("Empty");
		// The 120 coins plus the 50 paid for first_jump give the 170 checked after reloading. The
		// silver coin adds 4 increments to coin_collector.
		GameDataManager.GameData.Coins = 120;
		EventBus.Push(EventBus.EventTypes.PlayerJumped);
		EventBus.Push(EventBus.EventTypes.CoinCollected, Play.Coin(Coin.Types.Silver));
		Play.Do("quit");

		// Coins and unlocked achievements are wiped in memory before reloading, so the asserts can
		// only pass through what "quit" saved.
		GameDataManager.GameData.Coins = 0;
		AchievmentManager.UnlockedAchievments.Clear();
		GameDataManager.LoadGameData();
		AchievmentManager.Init();
		Assert.Equal(170, GameDataManager.GameData.Coins);
		Assert.True(AchievmentManager.IsUnlocked("first_jump"));
		Assert.Equal(4, AchievmentManager.CountIncrements("coin_collector"));
	}

	[Fact]
	public void EventsUnlockTheirAchievmentsOnceAndPayEachKindOfReward()
	{
		Play.Scene("Empty");
		var unlocked = new List<string>();
		AchievmentManager.UnlockedFunction record = achievment => unlocked.Add(achievment.Id);
		AchievmentManager.OnAchievmentUnlocked += record;
		EventBus.Push(EventBus.EventTypes.PlayerJumped);
		// The second jump unlocks nothing new, so coins stay at the 50 from first_jump.
		EventBus.Push(EventBus.EventTypes.PlayerJumped);
		Assert.Equal(50, GameDataManager.GameData.Coins);

		EventBus.Push(EventBus.EventTypes.PowerupUsed, "Teleport");
		// Using Teleport is expected to leave cloth piece 5 purchased as a reward.
		Assert.True(ClothManager.CheckPurchased(5));
		Assert.False(AchievmentManager.IsUnlocked("star_power"));
		EventBus.Push(EventBus.EventTypes.PowerupUsed, "Star");
		Assert.True(AchievmentManager.IsUnlocked("star_power"));

		EventBus.Push(EventBus.EventTypes.PowerupMaxUpgraded, "Star");
		Assert.All(ClothManager.GetClothSet("Knight").SetPieces, id => Assert.True(ClothManager.CheckUnlocked(id)));
		AchievmentManager.OnAchievmentUnlocked -= record;
		// Sorted because only which achievements unlocked is checked, not the order they unlocked
		// in.
		Assert.Equal(new[] { "cloth_buyer", "first_jump", "max_upgrade", "powerup_user", "star_power" }, unlocked.OrderBy(id => id));
		// 50 comes from first_jump, plus 100 and 75 from the other coin rewards.
		Assert.Equal(50 + 100 + 75, GameDataManager.GameData.Coins);
	}

	[Fact]
	public void IncrementalAchievmentUnlocksWhenItsStepsAreReached()
	{
		Play.Scene("Empty");
		EventBus.Push(EventBus.EventTypes.CoinCollected, Play.Coin(Coin.Types.Jade));
		// Jade adds 16 increments, short of the goal. Silver's 4 more reach it, and the 100-coin
		// reward is the only income in this test.
		Assert.Equal(16, AchievmentManager.CountIncrements("coin_collector"));
		Assert.False(AchievmentManager.IsUnlocked("coin_collector"));
		EventBus.Push(EventBus.EventTypes.CoinCollected, Play.Coin(Coin.Types.Silver));
		Assert.True(AchievmentManager.IsUnlocked("coin_collector"));
		Assert.Equal(100, GameDataManager.GameData.Coins);
	}

	[Fact]
	public void UpgradeValueAddsTheGainsUpToItsLevelAndPricesTheNextLevel()
	{
		Play.Scene("Empty");
		Assert.Equal(5f, UpgradeManager.GetUpgradeValue("Star"));
		Assert.Equal(100, UpgradeManager.GetUpgradePrice("Star"));
		UpgradeManager.IncreaseUpgradeLevel("Star");
		UpgradeManager.IncreaseUpgradeLevel("Star");
		// Two levels add 2 to the base value of 5, giving 7. The price of the next level goes from
		// 100 to 400.
		Assert.Equal(7f, UpgradeManager.GetUpgradeValue("Star"));
		Assert.Equal(400, UpgradeManager.GetUpgradePrice("Star"));
	}

	[Fact]
	public void ClothComesInSetsOfFourAndIsUnlockedPurchasedAndEquippedWithEvents()
	{
		Play.Scene("Empty");
		Assert.Equal(new[] { "Casual", "Sporty", "Knight" }, ClothManager.Sets.Select(s => s.Name));
		Assert.Equal(new[] { 5, 6, 7, 8 }, ClothManager.GetClothSet("Sporty").SetPieces);
		List<object[]> unlocks = Play.Pushed(EventBus.EventTypes.ClothUnlocked);
		List<object[]> purchases = Play.Pushed(EventBus.EventTypes.ClothPurchased);
		List<object[]> equips = Play.Pushed(EventBus.EventTypes.ClothEquiped);
		ClothManager.SetClothUnlocked(6);
		// Repeating a call for a state that is already set pushes no second event, so each list
		// ends with one entry.
		ClothManager.SetClothUnlocked(6);
		ClothManager.SetClothPurchased(6);
		ClothManager.SetClothPurchased(6);
		ClothManager.SetEquiped(ClothData.Slots.Chest, 6);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { unlocks.Count, purchases.Count, equips.Count });
		// Equipping 6 in the chest slot replaces 2, the chest piece equipped at start.
		Assert.Equal("Sporty", ClothManager.GetEquiped(ClothData.Slots.Chest).Group);
		Assert.True(ClothManager.CheckEquiped(6));
		Assert.False(ClothManager.CheckEquiped(2));
	}

	[Fact]
	public void CoinPacksAndTextsAreLookedUpByKey()
	{
		Play.Scene("Empty");
		Assert.Equal(5000, CoinPackManager.GetCoinPack("sku_coins_big").Coins);
		Assert.Null(CoinPackManager.GetCoinPack("sku_unknown"));
		Assert.Equal("Revive for", LanguageManager.GetText("ReviveText"));
		// An unknown key comes back unchanged as its own text.
		Assert.Equal("NoSuchKey", LanguageManager.GetText("NoSuchKey"));
	}
}
