/*
 * Loads and saves the single GameData instance. LoadGameData reads the binary save file if
 * present; otherwise it deserializes the bundled Data/GameDataTemplate text asset. Any failure is
 * wrapped in a new exception carrying only the original message. GameData stays null until that
 * load succeeds.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

public class GameDataManager
{
    static bool isInitalized;    

    static string persistentDataPath;

    static GameData gameData = null;

    public static GameData GameData
    {
        get
        {
            return gameData;
        }
    }

    public static void LoadGameData()
    {       
        try
        {           
            persistentDataPath = Application.persistentDataPath + "/GameData.bin";           

            if (File.Exists(persistentDataPath))
            {
                gameData = Utility.DeserializeBinary<GameData>(persistentDataPath);
            }              
            else
            {               
                TextAsset gameDataText = Resources.Load<TextAsset>("Data/GameDataTemplate");              
                gameData = Utility.Deserialize<GameData>(gameDataText);                                 
            } 
        }
        catch (System.Exception ex)
        {
            throw new System.Exception(string.Format("Loading GameData failed: {0}", ex.Message));
        }

        isInitalized = true;
    }

    public static void SaveGameData()
    {
        // Skipped until a load has succeeded, since persistentDataPath is set only by
        // LoadGameData.
        if (isInitalized)
        {
            Utility.SerializeToBinary<GameData>(persistentDataPath, gameData);                                      
        }
    }
}
