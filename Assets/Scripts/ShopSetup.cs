/*
 * Asset describing one shop: the items on sale, the owner's name and sprite, and its localized
 * story text.
 */
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "ShopSetup", menuName = "ShopSetup")]
public class ShopSetup : ScriptableObject
{
    [SerializeField] ItemsBase[] itemstoBuy;

    [SerializeField] string shopOwnerName;
    [SerializeField] Sprite shopOwnerIcon;
    [SerializeField] LocalizedString ls;

    public string GetOwnerName()
    {
        return shopOwnerName;
    }
    public Sprite GetOwnerSprite()
    {
        return this.shopOwnerIcon;
    }

    private void OnValidate()
    {
        if(ls == null)
        {
            Debug.LogError("need a locastring for " + name);
        }
    }

    public LocalizedString GetLocaString()
    {
        // An unset string becomes an empty LocalizedString, so callers get a non-null value and
        // can test IsEmpty.
        if (ls == null)
        {
            return new LocalizedString();
        }

        return ls;
    }

    public ItemsBase[] ItemstoBuy { 
        get { return itemstoBuy; } 
        set { itemstoBuy = value; } 
    }
}
