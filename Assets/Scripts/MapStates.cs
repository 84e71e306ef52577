/// <summary>
/// Names the steps a map screen can be in, from selection to exit.
/// </summary>
public enum MapStates
{
    waitForSelect,
    enterStageMen,
    loadStage,
    encounter,
    exit
}
