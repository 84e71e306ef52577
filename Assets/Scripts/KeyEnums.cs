/// <summary>
/// Defines Key-ENums
/// </summary>
public enum KeyEnums
{ 
    None,
    blueKey,
    greenKey,
    redKey
}
