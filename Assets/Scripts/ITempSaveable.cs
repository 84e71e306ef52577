/// <summary>
/// Temporary save contract: the state of a level object at the last save point, handed back
/// when the level is rewound after a death or a fall.
/// </summary>
public interface ITempSaveable
{
    object GetSaveInfos();
    void ApplySave(object _infos);
}
