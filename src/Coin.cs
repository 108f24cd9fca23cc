/*
 * A collectible whose Value is the number behind its Type, so Silver is worth 4. Collect announces
 * the coin on the EventBus.
 */
using System;
using UnityEngine;

public class Coin : MonoBehaviour
{
    public Types Type;

    public int Value
    {
        get { return (int)Type; }
    }

    public void Collect()
    {
        EventBus.Push(EventBus.EventTypes.CoinCollected, this);
    }

    public enum Types
    {
        Stone = 1,
        Bronze = 2,
        Silver = 4,
        Gold = 8,
        Jade = 16
    }
}
