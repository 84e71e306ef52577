/*
 * Base asset for every collectible item, holding its sprite, ID, drop probability, price and
 * localized texts; subclasses define whether and how a user collects it. In the editor the ID is
 * kept equal to the asset name, and the text getters fall back when a localized string is unset.
 */
using UnityEngine.Localization;
using UnityEngine;

public abstract class ItemsBase : ScriptableObject
{
    public static System.Action<ItemsBase, IToolUser> Oncollected;    

    [SerializeField] private SpriteLibAsset spriteAssets;
    [SerializeField] private string uniqueID;
    /// <summary>
    /// The inspector holds probability between 0 and 100, but SetProbability does not clamp.
    /// </summary>
    [Range(0, 100)] public int probability = 100;
    public int price;
    public LocalizedString shopDes;
    [SerializeField] LocalizedString itemName;
    [SerializeField] ItemTypes itemType = ItemTypes.Item;

    public abstract bool Collect(IToolUser toolUser);
    public abstract bool CanCollect(IToolUser toolUser);

    public SpriteLibAsset SpriteAsset { get => spriteAssets; }
    public int Probability { get => probability; }
    public string UniqueID { get => uniqueID; }
    public string ItemName { get => GetItemName(); }
    public ItemTypes ItemType { get => itemType; }
    public enum ItemTypes { Item, SingelUse, Upgrade, Enhancement, playerswitch }

    void OnValidate()
    {
        // Any mismatch, including after a rename, resets the ID to the current asset name.
        if (string.IsNullOrEmpty(uniqueID) || uniqueID != name)
        {
            GenerateUniqueID();
        }

        if (spriteAssets == null)
        {
            Debug.LogWarning("WARNING NO SPRITE ASSET ATTACHED TO: " + name);
        }
    }

    void GenerateUniqueID()
    {
        uniqueID = name;
        Debug.LogWarning("NEW ID CREATED FOR " + name);
    }

    public string GetShopDescription()
    {
        if (shopDes == null || shopDes.IsEmpty)
        {
            return "A misterious Item";
        }
        return "SHOP DESCRIPTION";
    }

    /// <summary>
    /// Returns null when no description is set, so callers must handle a null reference.
    /// </summary>
    public LocalizedString GetShopDescriptionStrin()
    {
        if (shopDes == null || shopDes.IsEmpty)
        {
            return null;
        }
        return shopDes;
    }

    /// <summary>
    /// Returns fixed text rather than the localized value; GetItemNameLoca gives the localized
    /// string.
    /// </summary>
    string GetItemName()
    {
        if (itemName == null || itemName.IsEmpty)
        {
            return "A misterious Item";
        }
        return "ITEM";
    }

    public LocalizedString GetItemNameLoca()
    {
        if (itemName == null || itemName.IsEmpty)
        {
            return null;
        }
        return itemName;
    }

    public void SetProbability(int probability)
    {
        this.probability = probability;
    }

    public int GetLevel()
    {
        return 0;
    }
}
