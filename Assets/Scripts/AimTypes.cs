/// <summary>
/// Defines CrosshairTypes
/// </summary>
public enum AimTypes
{ 
    CROSSAIR,
    FIELD
}
