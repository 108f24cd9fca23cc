/*
 * Combines the upgrade catalogue from the Data/UpgradeDatas resource with the player's saved
 * levels in GameDataManager.GameData.UpgradesProgress. From these it gives an upgrade's current
 * value, level and next price. Both lists are searched by Name, and LoadUpgradeDatas must run
 * before any lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeManager
{
    /// <summary>
    /// Upgrade names the code asks for by constant.
    /// </summary>
    public class UpgradeIds
    {
        public const string Heart = "Heart";
        public const string PowerupSlot = "PowerupSlot";
        public const string CoinMagnet = "CoinMagnet";
    }

    private static List<UpgradeData> upgradeDatas;

    public static List<UpgradeData> UpgradeDatas
    {
        get { return upgradeDatas; }
    }

    public static void LoadUpgradeDatas()
    {
        TextAsset upgradeDatasAsset = Resources.Load<TextAsset>("Data/UpgradeDatas");
        upgradeDatas = Utility.Deserialize<List<UpgradeData>>(upgradeDatasAsset);
    }

    public static UpgradeData GetUpgradeData(string name)
    {
        return UpgradeDatas.Find(data => data.Name == name);
    }

    public static UpgradeProgress GetUpgradeProgess(string name)
    {
        return GameDataManager.GameData.UpgradesProgress.Find(upgrade => upgrade.Name == name);
    }

    public static float GetUpgradeValue(string name)
    {
        UpgradeData data = GetUpgradeData(name);
        int level = GetUpgradeLevel(name);
        // The value is the base plus the first level gains. Base 3 with gains [1, 0.5, 2] at level
        // 2 gives 4.5.
        float value = data.BaseValue;
        for (int i = 0; i < level; i++)
        {
            value += data.GainPerUpgrade[i];
        }
        return value;
    }

    public static int GetUpgradeLevel(string name)
    {
        return GetUpgradeProgess(name).Level;
    }

    public static int GetUpgradePrice(string name)
    {
        UpgradeData data = GetUpgradeData(name);
        int level = GetUpgradeLevel(name);

        // The price of going from level L to L+1 is UpgradePrices[L], so a level equal to the
        // array length is out of range.
        return data.UpgradePrices[level];
    }

    public static void IncreaseUpgradeLevel(string name)
    {
        GetUpgradeProgess(name).Level++;
    }
}
