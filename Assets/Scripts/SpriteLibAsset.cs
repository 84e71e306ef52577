/*
 * Pairs a UI sprite with an in-game sprite under an ID that the editor keeps equal to the asset
 * name, so SpriteDataBase lookups go by asset names.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "spirteAsset", menuName = "CreateSpriteLibAsset")]
public class SpriteLibAsset : ScriptableObject
{
    [SerializeField] Sprite uiSprite;
    [SerializeField] Sprite inGameSrite;
    [SerializeField] string spriteID;

    public string SpriteID { get => spriteID; }
    public Sprite UiSprite { get => uiSprite; }
    public Sprite InGameSrite { get => inGameSrite; }

    void OnValidate()
    {
        if (spriteID == "" || spriteID != name)
        {
            spriteID = name;
        }
    }
}
