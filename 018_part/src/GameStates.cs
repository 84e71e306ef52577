/// <summary>
/// Defines GameStates
/// </summary>
public enum GameStates
{ 
    Paused,
    Running,
    UpgradeStore,
    Shop,
    Freeze,
    Bag,
    Upgrade,
    Cutscene,
    Settings,
    Endscreen,
    Thanks
}
