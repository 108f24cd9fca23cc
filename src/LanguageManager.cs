/*
 * Picks German or English from the system language and loads the matching Data/LanguageFile_
 * resource as key=value lines into a static dictionary. It then serves texts by key. GetText falls
 * back to the key itself, so a missing entry shows the key instead of failing.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LanguageManager
{
    private static Dictionary<string, string> content = new Dictionary<string, string>();

    public static string LanguageCode { get; private set; }

    public static void LoadLanguageFile()
    {
        SystemLanguage language = Application.systemLanguage;

        if (language == SystemLanguage.German)
        {
            LanguageCode = "de";
        }
        else
        {
            LanguageCode = "en";
        }

        TextAsset textAsset = (TextAsset)Resources.Load("Data/LanguageFile_" + LanguageCode, typeof(TextAsset));

        var file = new StringReader(textAsset.text);
        string value = string.Empty;
        while ((value = file.ReadLine()) != null)
        {
            // Each line needs an '='. A line without one (including an empty line) makes index 1
            // throw. The value is everything after the first '='.
            string[] keyValuePair = value.Split(new[] { '=' }, 2);
            CheckKey(keyValuePair[0]);
            content.Add(keyValuePair[0], keyValuePair[1]);
        }
    }

    private static void CheckKey(string key)
    {
        // This only logs the duplicate. Dictionary.Add still receives the key and throws because
        // the key already exists.
        if (content.ContainsKey(key))
            Debug.LogError(key + " duplicate found");
    }

    public static string GetText(string id)
    {
        if (content.ContainsKey(id))
        {
            return content[id];
        }
        return id;
    }
}
