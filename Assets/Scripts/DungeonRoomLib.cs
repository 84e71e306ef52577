/*
 * An asset holding three pools of room prefabs (regular, special and exit), from which generators
 * draw one at random. Regular rooms must match the requested door count on each side exactly,
 * while special and exit rooms are picked without regard to doors.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DungeonRooms", menuName = "DungeonRoomLib")]
public class DungeonRoomLib : ScriptableObject
{
    [SerializeField]
    DungeonRoomLayout[] roomLayouts;

    [SerializeField]
    DungeonRoomLayout[] specialLayouts;

    [SerializeField]
    DungeonRoomLayout[] exitLayouts;
    public DungeonRoomLayout GetFittingLayouts(int northDoors,
                                                 int southDoors,
                                                 int westDoors,
                                                 int eastDoors)
    {
        List<DungeonRoomLayout> fittingLayouts = new List<DungeonRoomLayout>();


        foreach (var layout in roomLayouts)
        {
            if (layout.EastDungeonDoors.Length == eastDoors &&
                layout.WesthDungeonDoors.Length == westDoors &&
                layout.NorthDungeonDoors.Length == northDoors &&
                layout.SouthDungeonDoors.Length == southDoors)
            {
                fittingLayouts.Add(layout);
            }
        }
        if (fittingLayouts.Count == 0)
        {
            Debug.LogError($"Warning no layout found in lib for W:{westDoors} S:{southDoors} N:{northDoors} E:{eastDoors}");
            return null;
        }


        // The integer Random.Range excludes its upper bound, so with three matches the index is 0,
        // 1 or 2.
        int randomIndex = UnityEngine.Random.Range(0, fittingLayouts.Count);

        return fittingLayouts[randomIndex];
    }

    public DungeonRoomLayout GetSpecialLayout()
    {
        // Random.Range(0, 0) returns 0, so this pool needs at least one layout; the same holds for
        // the exit pool.
        int randomIndex = Random.Range(0, specialLayouts.Length);
        return specialLayouts[randomIndex];
    }
    public DungeonRoomLayout GetExitLayout()
    {
        int randomIndex = Random.Range(0, exitLayouts.Length);
        return exitLayouts[randomIndex];
    }


}
