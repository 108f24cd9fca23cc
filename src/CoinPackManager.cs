/*
 * Loads the coin pack list from the Data/CoinPackDatas XML resource and finds packs by SKU name.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CoinPackManager
{
    private static List<CoinPack> coinPacks = new List<CoinPack>();

    public static List<CoinPack> CoinPacks
    {
        get { return coinPacks; }
    }

    public static void LoadCoinPacks()
    {
        TextAsset coinPackDatasAsset = Resources.Load<TextAsset>("Data/CoinPackDatas");
        coinPacks = Utility.Deserialize<List<CoinPack>>(coinPackDatasAsset);
    }

    public static CoinPack GetCoinPack(string skuName)
    {
        // Returns null when no pack has that SKU. Before loading, the list is empty rather than
        // null.
        return CoinPacks.Find(coinPack => coinPack.SkuName == skuName);
    }
}
