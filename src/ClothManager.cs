/*
 * Loads the cloth catalogue from the Data/ClothDatas resource and groups it into sets. It also
 * reads and changes the player's cloth state in GameDataManager.GameData: unlocked and purchased
 * id lists plus one equipped id per slot. ClothDatas and Sets stay null until LoadClothDatas runs.
 * Unlocking or purchasing an id already in its list does nothing, and other changes push an
 * EventBus event carrying the cloth id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ClothManager
{
    /// <summary>
    /// Number of consecutive catalogue entries that form one set.
    /// </summary>
    public const int SetPieces = 4;

    private static List<ClothData> clothDatas;

    public static List<ClothData> ClothDatas
    {
        get { return clothDatas; }
    }

    public static List<ClothSet> Sets { get; private set; }

    public static void LoadClothDatas()
    {
        TextAsset clothDatasAsset = Resources.Load<TextAsset>("Data/ClothDatas");
        clothDatas = Utility.Deserialize<List<ClothData>>(clothDatasAsset);
        GetClothSets();
    }

    public static ClothData GetClothData(int id)
    {
        // Returns null when no catalogue entry has that id.
        return ClothDatas.Find(data => data.ID == id);
    }

    public static ClothProgress GetClothProgress()
    {
        return GameDataManager.GameData.ClothProgress;
    }

    public static ClothSet GetClothSet(string name)
    {
        return Sets.Find(set => set.Name == name);
    }

    public static bool CheckUnlocked(int id)
    {
        return GameDataManager.GameData.ClothProgress.Unlocked.Exists(unlockedId => unlockedId == id);
    }

    public static bool CheckPurchased(int id)
    {
        return GameDataManager.GameData.ClothProgress.Purchased.Exists(unlockedId => unlockedId == id);
    }

    public static bool CheckEquiped(int id)
    {
        // The id is compared with each of the four slot ids, so it counts as equipped if any slot
        // holds it.
        if (GameDataManager.GameData.EquipedHeadId == id)
            return true;

        if (GameDataManager.GameData.EquipedChestId == id)
            return true;

        if (GameDataManager.GameData.EquipedLegsId == id)
            return true;

        if (GameDataManager.GameData.EquipedBootsId == id)
            return true;

        return false;
    }

    public static void UnlockSet(string name)
    {
        // The name must match an existing set, because the result is used without a check.
        ClothSet set = GetClothSet(name);
        foreach (int i in set.SetPieces)
        {
            SetClothUnlocked(i);
        }
    }

    public static void SetClothUnlocked(int id)
    {
        ClothProgress clothProgress = GetClothProgress();
        if(clothProgress.Unlocked.Contains(id))
            return;

        clothProgress.Unlocked.Add(id);
        EventBus.Push(EventBus.EventTypes.ClothUnlocked, id);
    }

    public static void SetClothPurchased(int id)
    {
        ClothProgress clothProgress = GetClothProgress();
        if (clothProgress.Purchased.Contains(id))
            return;

        clothProgress.Purchased.Add(id);
        EventBus.Push(EventBus.EventTypes.ClothPurchased, id);
    }

    public static ClothData GetEquiped(ClothData.Slots slot)
    {
        switch (slot)
        {
            case ClothData.Slots.Head:
                return GetClothData(GameDataManager.GameData.EquipedHeadId);
            case ClothData.Slots.Chest:
                return GetClothData(GameDataManager.GameData.EquipedChestId);
            case ClothData.Slots.Legs:
                return GetClothData(GameDataManager.GameData.EquipedLegsId);
            case ClothData.Slots.Boots:
                return GetClothData(GameDataManager.GameData.EquipedBootsId);
            default:
                return null;
        }
    }

    public static void SetEquiped(ClothData.Slots slot, int clothId)
    {
        switch (slot)
        {
            case ClothData.Slots.Head:
                GameDataManager.GameData.EquipedHeadId = clothId;
                break;
            case ClothData.Slots.Chest:
                GameDataManager.GameData.EquipedChestId = clothId;
                break;
            case ClothData.Slots.Legs:
                GameDataManager.GameData.EquipedLegsId = clothId;
                break;
            case ClothData.Slots.Boots:
                GameDataManager.GameData.EquipedBootsId = clothId;
                break;
        }
        // The event is pushed even when the slot already held this id.
        EventBus.Push(EventBus.EventTypes.ClothEquiped, clothId);
    }

    /// <summary>
    /// The catalogue must list each set's pieces next to each other, and its count must be a
    /// multiple of SetPieces, or the inner loop reads past the end. Each set takes the group name
    /// of its first piece. For example, 8 entries give two sets, from indexes 0-3 and 4-7.
    /// </summary>
    private static void GetClothSets()
    {
        Sets = new List<ClothSet>();
        ClothSet clothSet = new ClothSet();
        for (int i = 0; i < ClothDatas.Count; i += SetPieces)
        {
            clothSet.Name = ClothDatas[i].Group;
            for (int j = 0; j < SetPieces; j++)
            {
                clothSet.SetPieces.Add(ClothDatas[i + j].ID);                
            }
            Sets.Add(clothSet);
            // A fresh ClothSet for each group keeps every added set's piece list separate.
            clothSet = new ClothSet();
        }
    }
}
