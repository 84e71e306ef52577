/// <summary>
/// Names two ways of handling a collected item: adding it to the inventory, or consuming it.
/// </summary>
public enum CollectTypes
{
    AddToInventory,
    Consume,
    
}
