/// <summary>
/// Defines GameStates
/// </summary>
public enum GameStates
{ 
    /// <summary>
    /// As the first member, Pause equals 0 and is the default GameStates value.
    /// </summary>
    Pause,
    Gameplay,
    Upgradestore,
    Shop,
    Freeze,
    Inventory,
    Cutscene,
    SettingsSubMenu,
    GameOverScreen,
    Thanks,
    Victory,
    BagSlotsAppear,
    SkillTree
}
