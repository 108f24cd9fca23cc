/*
 * Holds every achievement asset, tracks which are unlocked and how far incremental ones have
 * progressed, and persists both collections to files under the persistent data path. Init loads
 * the assets from Resources, reads the saved collections and sorts the array. SetCondition, called
 * by the hub, matches a reported condition against each locked achievement, adds steps or unlocks
 * it, and raises OnAchievmentUnlocked. Save does nothing until Init has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class AchievmentManager
{
    public delegate void UnlockedFunction(Achievment achievment);
    /// <summary>
    /// Raised once per achievement id, after the id is added to the unlocked list; listeners
    /// receive the asset itself.
    /// </summary>
    public static event UnlockedFunction OnAchievmentUnlocked;

    private const string FilenameUnlocked = "ua.bin";    
    private const string PathIncrementalAchievments = "IncrementalAchievments.bin";

    public static Achievment[] Achievments = null;

    /// <summary>
    /// Ids of unlocked achievements; persisted, and consulted by SetCondition to skip finished
    /// ones.
    /// </summary>
    public static List<string> UnlockedAchievments;

    public static Dictionary<string, int> IncrementalAchievments;

    private static bool isInitialized;

    public static void Init()
    {
        LoadAchievments();
        isInitialized = true;
    }

    private static void LoadAchievments()
    {
        Achievments = Resources.LoadAll<Achievment>("Achievments/");
        UnlockedAchievments = LoadUnlockedAchievments();
        IncrementalAchievments = LoadIncrementalAchievments();
        // The comparer fixes the order in which SetCondition walks the array, and so the order in
        // which unlock events fire within one call.
        SortAchievments();
    }

    private static void SortAchievments()
    {
        AchievmentComparer comparer = new AchievmentComparer();

        Array.Sort(Achievments, comparer); 
    }

    private static List<string> LoadUnlockedAchievments()
    {        
        string path = Application.persistentDataPath + "/" + FilenameUnlocked;

        // With no save file yet, every achievement starts locked.
        if (File.Exists(path))
        {
            return Utility.DeserializeBinary<List<string>>(path);
        }
        else
        {
            return new List<string>();
        }
    }

    private static Dictionary<string, int> LoadIncrementalAchievments()
    {
        string path = Application.persistentDataPath + "/" + PathIncrementalAchievments;

        if (File.Exists(path))
        {
            return Utility.DeserializeBinary<Dictionary<string, int>>(path);
        }

        return new Dictionary<string, int>();
    }

    public static void Save()
    {
        // Before Init both collections are null, so saving is skipped instead of writing them out.
        if (isInitialized)
        {
            string unlockedPath = Application.persistentDataPath + "/" + FilenameUnlocked;
            string incrementalPath = Application.persistentDataPath + "/" + PathIncrementalAchievments;

            Utility.SerializeToBinary<List<string>>(unlockedPath, UnlockedAchievments);
            Utility.SerializeToBinary<Dictionary<string, int>>(incrementalPath, IncrementalAchievments);
        }
    }

    private static string IncrementalAchievmentsToString()
    {
        string content = string.Empty;

        foreach (KeyValuePair<string, int> pair in IncrementalAchievments)
        {
            string entry = pair.Key + "," + pair.Value.ToString() + ";";
            content += entry;
        }

        return content;
    }

    /// <summary>
    /// Checks every locked achievement: its condition type must equal type, and its specifier must
    /// equal specifier or be empty, which matches any. Non-incremental ones unlock at once.
    /// Incremental ones add steps and unlock once the stored count reaches Steps; for example,
    /// Steps 3 with steps 1 unlocks on the third matching call.
    /// </summary>
    public static void SetCondition(string type, string specifier, int steps = 1)
    {
        foreach (Achievment achievment in Achievments)
        {
            if(IsUnlocked(achievment.Id) == false)
            {
                if (achievment.Condition.Type == type)
                {
                    if (achievment.Condition.Specifier == specifier || achievment.Condition.Specifier == string.Empty)
                    {
                        if (achievment.IsIncremental)
                        {
                            IncrementAchievment(achievment.Id, steps);
                        }

                        if (achievment.IsIncremental == false)
                        {
                            UnlockAchievment(achievment.Id);
                        }
                        else if (CountIncrements(achievment.Id) >= achievment.Steps)
                        {
                            UnlockAchievment(achievment.Id);
                        }
                    }
                }
            }
        }
    }

    public static Achievment GetAchievmentByName(string name)
    {
        foreach(Achievment achievment in Achievments)
        {
            if(achievment.name == name)
            {
                return achievment;
            }
        }

        return null;
    }

    public static Achievment GetAchievmenByID(string achievmentId)
    {
        foreach (Achievment achievment in Achievments)
        {
            if (achievment.Id == achievmentId)
            {
                return achievment;
            }
        }

        return null;
    }

    public static bool IsIncremental(string achievmentId)
    {
        Achievment achie = GetAchievmenByID(achievmentId);

        return achie.IsIncremental == true ? true : false;
    }

    public static bool IsUnlocked(string id)
    {       
        return UnlockedAchievments.Contains(id) == true ? true : false;
    }


    /// <summary>
    /// Returns number of increments, 0 if achievment has none stored
    /// </summary>
    /// <param name="achievmentId"></param>
    /// <returns></returns>
    public static int CountIncrements(string achievmentId)
    {
        int increment = -1;
        // TryGetValue writes 0 to the out value when the id is absent, so the initial -1 is
        // overwritten and an unknown id returns 0.
        IncrementalAchievments.TryGetValue(achievmentId, out increment);
        return increment;
    }


    /// <summary>
    /// Unlocks the achievement for the first time it is done.
    /// </summary>
    /// <param name="achievmentId"></param>
    private static void UnlockAchievment(string achievmentId)
    {
        // The unlock event fires only for ids not yet in the list, so a reward is paid once per
        // id.
        if (UnlockedAchievments.Contains(achievmentId) == false)
        {
            UnlockedAchievments.Add(achievmentId);
            if(OnAchievmentUnlocked != null)
            OnAchievmentUnlocked(GetAchievmenByID(achievmentId));
        }
        else
        {
            Debug.LogWarning("Achievment is already unlocked");        
        }
    }

    private static void IncrementAchievment(string achievmentId, int steps)
    {
        int increment = -1;

        // A missing id makes TryGetValue yield 0, so the first call stores steps as the new count;
        // only a stored value of -1 is left unchanged.
        IncrementalAchievments.TryGetValue(achievmentId, out increment);

        if (increment != -1)
        {
            increment += steps;
            IncrementalAchievments[achievmentId] = increment;
        }
    }
}
