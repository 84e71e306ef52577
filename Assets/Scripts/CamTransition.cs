/// <summary>
/// Two camera transition options, HARDCUT and SMOOTH; HARDCUT is the zero default value.
/// </summary>
public enum CamTransition
{
    HARDCUT,
    SMOOTH
}
