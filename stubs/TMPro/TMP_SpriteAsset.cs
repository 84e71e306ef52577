// Stand-in for TMPro.TMP_SpriteAsset (TextMesh Pro): a sprite sheet asset known by its name and the names
// of its sprites. spriteNames is host API (the sheet's sprite table as the asset file would hold it).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public class TMP_SpriteAsset : ScriptableObject
    {
        /// <summary>Host API: the names of the sprites in the sheet, in index order.</summary>
        public List<string> spriteNames = new List<string>();

        /// <summary>The index of the sprite with this name, or -1.</summary>
        public int GetSpriteIndexFromName(string name)
        {
            if (name == null) return -1;
            return spriteNames.FindIndex(n => string.Equals(n, name, StringComparison.Ordinal));
        }
    }
}
