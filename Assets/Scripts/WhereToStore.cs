/// <summary>
/// Names three places an item can be stored: the inventory, a stats modifier, or an instant effect.
/// </summary>
public enum WhereToStore
{
    INVENTORY,
    STATSMODIFIER,
    INSTANTFX
}
