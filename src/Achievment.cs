/*
 * Data asset describing one achievement: its reward, an optional step target, a sort key and the
 * condition type and specifier that unlock it.
 */
using UnityEngine; 

[System.Serializable]
public class Achievment : ScriptableObject
{
    public string Id;
    public Sprite Icon;

    public enum RewardTypes { Gold, Cloth, ClothSet }
    public RewardTypes RewardType;
    public string Reward = string.Empty;

    public bool IsIncremental;
    public int Steps;

    public int SortId;

    public AchievmentCondition Condition = new AchievmentCondition();   
}

[System.Serializable]
public class AchievmentCondition
{  
    public string Type = string.Empty;
    /// <summary>
    /// An empty Specifier matches any specifier reported for its Type.
    /// </summary>
    public string Specifier = string.Empty;
}
