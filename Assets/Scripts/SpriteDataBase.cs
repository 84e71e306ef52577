/*
 * Lookup table that finds a SpriteLibAsset by ID with a linear scan, logging and skipping empty
 * entries and returning defaultSprite when nothing matches.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SpriteDataBase", menuName = "Create Sprite Data Base")]
public class SpriteDataBase : ScriptableObject
{
    [SerializeField] SpriteLibAsset[] spriteAssets;
    [SerializeField] SpriteLibAsset defaultSprite;

    public SpriteLibAsset GetSpriteLibAssetViaId(string spriteID)
    {
        foreach (var asset in spriteAssets)
        {
            if (asset == null)
            {
                Debug.LogError("spriteasset null ref");
            }
            else
            {
                if (asset.SpriteID == spriteID)
                {
                    // If IDs repeat, the first matching entry wins.
                    return asset;
                }
            }
        }
        return defaultSprite;
    }
}
