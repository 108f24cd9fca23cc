/*
 * Sets up the game on Awake and keeps this object across scenes. It loads saved progress, the
 * upgrade, cloth and coin pack catalogues, the language file, achievements and GUI sprites. On
 * quit it saves game data and achievements.
 */
using UnityEngine;

public class TestLevel : MonoBehaviour
{
    void Awake()
    {
        GameDataManager.LoadGameData();
        UpgradeManager.LoadUpgradeDatas();
        ClothManager.LoadClothDatas();
        CoinPackManager.LoadCoinPacks();
        LanguageManager.LoadLanguageFile();
        AchievmentManager.Init();
        AchievmentHub.Init();
        DontDestroyOnLoad(gameObject);

        SpriteManager.LoadMultiSprite(Paths.GuiSprites + Paths.GUIElements1);
        SpriteManager.LoadMultiSprite(Paths.GuiSprites + Paths.GUIElements2);
        SpriteManager.LoadMultiSprite(Paths.GuiSprites + Paths.SkinIcons);
    }

    void OnApplicationQuit()
    {
        GameDataManager.SaveGameData();
        AchievmentManager.Save();
    }
}
