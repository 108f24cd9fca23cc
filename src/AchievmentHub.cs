/*
 * Translates game events into achievement conditions and pays out rewards for unlocked
 * achievements. Init subscribes a handler per event type on EventBus, and each handler forwards a
 * condition type name and a specifier to AchievmentManager.SetCondition. The specifier comes from
 * the event's first data item, or is empty. Two static counters record damage taken and powerups
 * used since the last level start or age completion, and decide whether a completed age also
 * counts as a flawless one. Rewards are granted from the manager's unlock event.
 */
using UnityEngine;

public static class AchievmentHub
{
    private static int ageDamageCounter { get; set; }
    private static int powerupCounter { get; set; }

    /// <summary>
    /// Must run once before gameplay events are pushed; EventBus keeps duplicate registrations, so
    /// a second call would make every event count twice.
    /// </summary>
    public static void Init()
    {
        EventBus.Register(EventBus.EventTypes.LevelStarted, OnLevelStarted);
        EventBus.Register(EventBus.EventTypes.AgeCompleted, OnAgeCompleted);
        EventBus.Register(EventBus.EventTypes.CoinCollected, OnCoinCollected);
        EventBus.Register(EventBus.EventTypes.PowerupUpgraded, OnPowerupUpgraded);
        EventBus.Register(EventBus.EventTypes.PowerupMaxUpgraded, OnPowerupMaxUpgraded);
        EventBus.Register(EventBus.EventTypes.PlayerDied, OnPlayerDied);
        EventBus.Register(EventBus.EventTypes.PowerupUsed, OnPowerupUsed);
        EventBus.Register(EventBus.EventTypes.PlayerGotDamage, OnPlayerGotDamage);
        EventBus.Register(EventBus.EventTypes.ClothPurchased, OnClothPurchased);
        EventBus.Register(EventBus.EventTypes.ClothSetCompleted, OnClothSetCompleted);
        EventBus.Register(EventBus.EventTypes.PlayerJumped, OnPlayerJumped);
        EventBus.Register(EventBus.EventTypes.PlayerJumpedOnSpot, OnPlayerJumpedOnSpot);
        EventBus.Register(EventBus.EventTypes.PlayerWarped, OnPlayerWarped);

        AchievmentManager.OnAchievmentUnlocked += OnAchievmentUnlocked;
    }

    private static void ResetTracker()
    {
        ageDamageCounter = 0;
        powerupCounter = 0;
    }

    private static void OnLevelStarted(params object[] data)
    {
        ResetTracker();
    }

    private static void OnPlayerJumpedOnSpot(params object[] data)
    {
        AchievmentManager.SetCondition("PlayerJumpedOnSpot", string.Empty);
    }

    private static void OnPlayerWarped(params object[] data)
    {
        AchievmentManager.SetCondition("PlayerWarped", string.Empty);
    }

    private static void OnPlayerJumped(params object[] data)
    {
        AchievmentManager.SetCondition("PlayerJumped", string.Empty);
    }

    private static void OnClothSetCompleted(params object[] data)
    {
        AchievmentManager.SetCondition("ClothSetCompleted", (string)data[0]);
    }

    private static void OnClothPurchased(params object[] data)
    {
        // The cloth id arrives as an int and is turned into text because condition specifiers are
        // strings.
        AchievmentManager.SetCondition("ClothPurchased", ((int)data[0]).ToString());
    }

    private static void OnAchievmentUnlocked(Achievment achievment)
    {
        switch (achievment.RewardType)
        {
            case Achievment.RewardTypes.Gold:
                // Gold and Cloth rewards store a number in Reward; int.Parse throws if that text
                // is not numeric.
                GameDataManager.GameData.Coins += int.Parse(achievment.Reward);
                break;
            case Achievment.RewardTypes.Cloth:
                {              
                    ClothManager.SetClothPurchased(int.Parse(achievment.Reward));
                    break;
                }
            case Achievment.RewardTypes.ClothSet:
                {
                    ClothManager.UnlockSet(achievment.Reward);
                    break;
                }
        }
    }

    private static void OnPlayerGotDamage(params object[] data)
    {
        ageDamageCounter++;
        AchievmentManager.SetCondition("PlayerGotDamage", (string)data[0]);
    }

    private static void OnPowerupUsed(object[] data)
    {
        powerupCounter++;
        AchievmentManager.SetCondition("PowerupUsed", (string)data[0]);
    }

    private static void OnPlayerDied(object[] data)
    {
        AchievmentManager.SetCondition("Die", string.Empty);
        // A death raises two conditions: a generic one with no specifier and one keyed by the
        // first data item, which must be a string.
        AchievmentManager.SetCondition("DieFromTrap", (string)data[0]);
    }

    private static void OnClothCollected(object[] data)
    {
        AchievmentManager.SetCondition("ClothCollected", ((int)data[0]).ToString());
    }

    private static void OnCoinCollected(object[] data)
    {
        // The coin's Value is passed as the step count, so an incremental achievement with Steps
        // 100 unlocks after coins worth 100, such as twenty coins of value 5.
        AchievmentManager.SetCondition("CollectCoins", string.Empty, ((Coin)data[0]).Value);
    }

    private static void OnAgeCompleted(object[] data)
    {
        AchievmentManager.SetCondition("CompleteAge", (string)data[0]);

        // Only when neither damage nor a powerup happened since the last reset does the age also
        // count as CompleteAgePro.
        if (ageDamageCounter + powerupCounter == 0)
        {
            AchievmentManager.SetCondition("CompleteAgePro", (string)data[0]);
        }

        // Resetting here starts the counts fresh for the next age within the same level.
        ResetTracker();
    }

    private static void OnPowerupUpgraded(object[] data)
    {
        AchievmentManager.SetCondition("PowerupUpgraded", (string)data[0]);
    }

    private static void OnPowerupMaxUpgraded(params object[] data)
    {
        AchievmentManager.SetCondition("PowerupMaxUpgraded", (string)data[0]);
    }
}
