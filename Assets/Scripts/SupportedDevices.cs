/// <summary>
/// Devices with their own icon set in InputIconLib; InputIcon picks one from the input scheme or
/// the paired device's name.
/// </summary>
public enum SupportedDevices
{
    xboxGamepad,
    playstationGamepad,
    gamepad,
    keyboard,
    mouse
}
