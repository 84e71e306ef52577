/// <summary>
/// Defines DoorTypes
/// </summary>
public enum DoorTypes
{ 
    STONE,
    METAL,
    BLOCKS
}
