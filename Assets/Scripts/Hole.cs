using UnityEngine;

/// <summary>
/// Breaks holes into the map. A hole takes the ground away: the holed tile and the tile above it
/// are no longer grounded, so whatever stands there falls (WillFall, the player's fall).
/// </summary>
public class Hole : MonoBehaviour
{
    public static Hole instance;

    private void Awake()
    {
        instance = this;
    }

    public void PlaceHole(Vector3Int tilePos)
    {
        MapTile tile = MapManager.instance.GetTile(tilePos);
        if (tile == null)
        {
            Debug.LogWarning("No hole outside of the map " + tilePos);
            return;
        }
        tile.MakeHole();
    }
}
