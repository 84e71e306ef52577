/*
 * Holds the game's loot bags as an asset. It hands out either a single item chosen by bag type or
 * a whole bag by index.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LootLibrary", menuName = "LootLibrary")]
public class LootLibrary : ScriptableObject
{
    [SerializeField] private LootBagItems[] loots;

    /// <summary>
    /// Picks uniformly twice: first among all bags of the requested type, then among that bag's
    /// items. The items' Probability weights play no part here. With no bag of that type it returns
    /// the first item of the first bag.
    /// </summary>
    public ItemsBase GetLootItem(LootBagTypes _lootType)
    {
        List<LootBagItems> foundTypes = new List<LootBagItems>();
        for (int i = 0; i < loots.Length; i++)
        {
            if(loots[i].lootType == _lootType) 
            {
                foundTypes.Add(loots[i]);
            }
        }        

        if(foundTypes.Count > 0)
        {            
            int selectedBagNumber = Random.Range(0, foundTypes.Count);
            LootBagItems selectedBagItems = foundTypes[selectedBagNumber];
            int selectedItemNumber = Random.Range(0, selectedBagItems.thingsInBag.Length);
            return selectedBagItems.thingsInBag[selectedItemNumber];
        }

        Debug.Log("NO LOOT FOUND GIVE BAK DEFAULT LOOT");
        return loots[0].thingsInBag[0];
    }

    public LootBagItems GetLootBagItems(int bagID)
    {
        // Any index at or past the end of the array falls back to bag 0.
        if (bagID >= loots.Length)//no full item Set
        {
            bagID = 0;
        }
        return loots[bagID];
    }
}

[System.Serializable]

public class LootBagItems
{
    public string name;
    public LootBagTypes lootType;
    /// <summary>
    /// Each entry's Probability is the weight LootBag's weighted draw uses.
    /// </summary>
    public ToolBase[] thingsInBag;
}
