/// <summary>
/// Settings that hold for the whole run: the input scheme used last, the difficulty, and whether
/// switching the drink while targeting costs the player's step.
/// </summary>
public static class GameSettings
{
    /// <summary>
    /// Hard leaves out the help that Normal gives, such as the danger warning of the walk preview.
    /// </summary>
    public enum Difficulty
    {
        Normal,
        Hard
    }

    /// <summary>
    /// Written by InputUpdate whenever the scheme changes, so the next scene starts with it.
    /// </summary>
    public static InputScheme inputScheme;

    /// <summary>
    /// On Normal, MousePreviewWalk warns about tiles in danger before the player walks there.
    /// </summary>
    public static Difficulty difficulty;

    /// <summary>
    /// Passed to ToolUserPlayer's FinishedAndContinuewithWorld when a new drink is selected while
    /// targeting: true lets the world go on as after a used step.
    /// </summary>
    public static bool changeToolCostStep;
}
