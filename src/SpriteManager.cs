/*
 * Caches sprites from Resources.LoadAll folders in one static dictionary keyed by sprite name, and
 * returns null for an unknown name.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SpriteManager {
    private static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    public static void LoadMultiSprite(string path)
    {
        Sprite[] guiSprites = Resources.LoadAll<Sprite>(path);
        foreach (Sprite sprite in guiSprites)
        {
            // Dictionary.Add throws when a name is already present, so names must be unique across
            // every folder loaded.
            sprites.Add(sprite.name, sprite);
        }
    }

    public static Sprite GetSprite(string name)
    {
        if (sprites.ContainsKey(name))
        {
            return sprites[name];
        }
        else
        {
            return null;
        }
    }
}
