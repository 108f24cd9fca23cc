/*
 * Static publish/subscribe hub keyed by EventTypes. Register appends a handler to a per-type list
 * created on first use, and Unregister removes it. Push calls each registered handler
 * synchronously in registration order, passing the same data array, and does nothing for a type
 * with no listeners.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventBus
{
    public delegate void EventFunction(params object[] data);

    public enum EventTypes { AchievmentUnlocked, PlayerDied, PlayerGotDamage, CoinCollected, ClothUnlocked, ClothPurchased, ClothEquiped, ClothSetCompleted, 
                             AgeCompleted,PowerupUsed, PowerupUpgraded, PowerupMaxUpgraded, BlockCompleted, LevelStarted, Scored, InAppPurchaseSucced, InAppPurchaseDone, DevDealPurchased,
                             Revived, PlayerJumped, PlayerJumpedOnSpot, PlayerWarped}

    private static Dictionary<EventTypes, List<EventFunction>> EventListener { get; set; }

    static EventBus()
    {
        EventListener = new Dictionary<EventTypes, List<EventFunction>>();       
    }

    public static void Register(EventTypes eventType, EventFunction function)
    {        
        List<EventFunction> eventFunctions;

        EventListener.TryGetValue(eventType, out eventFunctions);

        if (eventFunctions == null)
        {
            eventFunctions = new List<EventFunction>();
            EventListener.Add(eventType, eventFunctions);
        }

        // Duplicates are allowed; a handler registered twice runs twice per Push.
        eventFunctions.Add(function);
    }

    public static void Unregister(EventTypes eventType, EventFunction function)
    {
        List<EventFunction> eventFunctions;
        EventListener.TryGetValue(eventType, out eventFunctions);

        if (eventFunctions != null)
        {
            // List.Remove drops only the first matching registration.
            eventFunctions.Remove(function);
        }
    }

    public static void Push(EventTypes eventType, params object[] data)
    {
        List<EventFunction> eventFunctions;
        EventListener.TryGetValue(eventType, out eventFunctions);

        if (eventFunctions != null)
        {
            // A handler that registers or unregisters for the same event during this loop changes
            // the list, and the enumeration then throws.
            foreach (EventFunction function in eventFunctions)
            {             
                function(data);
            }
        }
    }
}
