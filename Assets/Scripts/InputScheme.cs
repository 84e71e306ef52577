/// <summary>
/// Defines the inputType 
/// </summary>
public enum InputScheme 
{
    MouseAndKeyboard,
    KEYBOARD,
    Gamepad,
    KeyboardOnly
}
