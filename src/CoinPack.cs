/*
 * A purchasable coin bundle: its store SKU name, coin amount and price.
 */
using UnityEngine;

public class CoinPack
{
    public string SkuName;
    public int Coins;
    public float Price;
}
