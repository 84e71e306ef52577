/// <summary>
/// Persistent save contract: SaveableEntity collects the state of every ISave on its GameObject,
/// SavingSystem writes it to disk and hands it back on Load.
/// </summary>
public interface ISave
{
    object CapturePersistantState();
    void RestorePersistentState(object state);
}
