// enum to switch between meshes
public enum bulletMeshes
{
    /// <summary>
    /// no explicit values, so append new meshes after Player_B001 to keep serialized choices intact
    /// </summary>
    B001, B002, B003, B004, B005, B006, B007, B008, B009, B010, Player_B001
}
