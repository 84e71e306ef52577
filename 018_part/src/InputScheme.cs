/// <summary>
/// Defines the inputType 
/// </summary>
public enum InputScheme 
{
    MOUSE,
    KEYBOARD,
    CONTROLLER,
    ONLYKEYBOARD
}
