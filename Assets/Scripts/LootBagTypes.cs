/// <summary>
/// Quality tiers for loot bags, from simple through good to veryGood.
/// </summary>
public enum LootBagTypes
{
    simple, good, veryGood
}
