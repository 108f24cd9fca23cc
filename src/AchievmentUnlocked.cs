/*
 * Shows a popup each time AchievmentManager raises OnAchievmentUnlocked. It sets the name and
 * reward texts for that achievment, activates every cached child and plays the attached Animation.
 * Awake caches the direct children, loads the cup sprite for the current language and subscribes.
 * OnDestroy unsubscribes so the static event stops calling a destroyed object. Unshow only
 * deactivates the children again.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievmentUnlocked : MonoBehaviour
{
    public TextMesh Name;
    public TextMesh Reward;
    public SpriteRenderer Cup;

    List<Transform> childs = new List<Transform>();

    void Awake()
    {
        SetLocalizedSprites();
        // Children are collected only once, so a child added later is never shown or hidden by
        // SetVisibility.
        GetChilds();
        AchievmentManager.OnAchievmentUnlocked += AchievmentManager_OnAchievmentUnlocked;
    }

    void AchievmentManager_OnAchievmentUnlocked(Achievment achievment)
    {
        SetTexts(achievment);
        SetRewardText(achievment);
        Show();
    }

    public void Unshow()
    {
        SetVisibility(false);
    }

    void SetLocalizedSprites()
    {
        // The key is "Cup_" followed by the language code, for example "Cup_de", and GetSprite
        // returns null when no sprite with that name was loaded.
        Cup.sprite = SpriteManager.GetSprite("Cup_" + LanguageManager.LanguageCode);
    }

    void Show()
    {
        SetVisibility(true);
        GetComponent<Animation>().Play();
    }

    void SetVisibility(bool value)
    {
        foreach (var child in childs)
        {
            child.gameObject.SetActive(value);
        }
    }

    void SetTexts(Achievment achievment)
    {
        Name.text = LanguageManager.GetText(achievment.name);
    }

    void SetRewardText(Achievment achievment)
    {
        // Any other reward type leaves the reward text as it was.
        switch (achievment.RewardType)
        {
            case Achievment.RewardTypes.Gold:
                Reward.text = achievment.Reward + " " + LanguageManager.GetText("Coins");
                break;
            case Achievment.RewardTypes.Cloth:
                Reward.text = LanguageManager.GetText("ClothUnlocked");
                break;
            case Achievment.RewardTypes.ClothSet:
                Reward.text = LanguageManager.GetText("ClothSetUnlocked");
                break;
        }
    }

    void GetChilds()
    {
        foreach (Transform child in transform)
        {
            childs.Add(child);
        }
    }

    void OnDestroy()
    {
        AchievmentManager.OnAchievmentUnlocked -= AchievmentManager_OnAchievmentUnlocked;
    }
}
