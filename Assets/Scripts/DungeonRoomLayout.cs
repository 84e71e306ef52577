/*
 * Describes a spawnable room prefab: its doors grouped by side, its combat trigger and its
 * skinnable sprites. Generators read the side arrays to match rooms, call Modify to drop sides
 * without a neighbour, pass GetAllDoors to the trigger and apply a skin with SetSkin.
 */
using System.Linq;
using UnityEngine;

public class DungeonRoomLayout : MonoBehaviour
{
    [SerializeField]
    DungeonDoor[] northDungeonDoors;

    [SerializeField]
    DungeonDoor[] southDungeonDoors;

    [SerializeField]
    DungeonDoor[] eastDungeonDoors;

    [SerializeField]
    DungeonDoor[] westhDungeonDoors;

    [SerializeField]
    CombatTriggerRandom combattrigger;
    Vector3 groundSize = new Vector3(15, 1, 15);

    public int skinID;

    public DungeonDoor[] NorthDungeonDoors { get => northDungeonDoors; }
    public DungeonDoor[] SouthDungeonDoors { get => southDungeonDoors; }
    public DungeonDoor[] EastDungeonDoors { get => eastDungeonDoors; }
    public DungeonDoor[] WesthDungeonDoors { get => westhDungeonDoors; }
    public CombatTriggerRandom Trigger { get => combattrigger; }

    [SerializeField] DungeonSkinnedElement[] skinnedElements;
    /// <summary>
    /// Refills the skin list from the children when it is unset (null or empty) or holds missing entries.
    /// </summary>
    private void OnValidate()
    {
        if (skinnedElements == null || skinnedElements.Length == 0 || skinnedElements.Any(element => element == null))
        {
            skinnedElements = GetComponentsInChildren<DungeonSkinnedElement>();
        }
    }
    public void SetSkin(int skinID)
    {
        // Kept in the public field so the room's last applied skin can be read.
        this.skinID = skinID;
        foreach (var element in skinnedElements)
        {
            element.SetSkin(skinID);
        }
    }

    /// <summary>
    /// Only a count of zero matters: that side's first door is hidden and its array emptied, so
    /// later door lookups and GetAllDoors skip it; any other count leaves the side as it was.
    /// </summary>
    public void Modify(int northDoors, int southDoors, int westDoors, int eastDoors)
    {
        if (northDoors == 0)
        {

            northDungeonDoors[0].gameObject.SetActive(false);
            northDungeonDoors = new DungeonDoor[0];
        }

        if (southDoors == 0)
        {

            southDungeonDoors[0].gameObject.SetActive(false);
            southDungeonDoors = new DungeonDoor[0];
        }

        if (westDoors == 0)
        {

            westhDungeonDoors[0].gameObject.SetActive(false);
            westhDungeonDoors = new DungeonDoor[0];
        }

        if (eastDoors == 0)
        {

            eastDungeonDoors[0].gameObject.SetActive(false);
            eastDungeonDoors = new DungeonDoor[0];
        }
    }

    public DungeonDoor[] GetAllDoors()
    {
        // Doors are packed north, south, east, then west; with one door on every side but east,
        // the north door lands at index 0, south at 1 and west at 2.
        var allDoors = new DungeonDoor[northDungeonDoors.Length + southDungeonDoors.Length + eastDungeonDoors.Length + westhDungeonDoors.Length];
        int index = 0;

        System.Array.Copy(northDungeonDoors, 0, allDoors, index, northDungeonDoors.Length);
        index += northDungeonDoors.Length;

        System.Array.Copy(southDungeonDoors, 0, allDoors, index, southDungeonDoors.Length);
        index += southDungeonDoors.Length;

        System.Array.Copy(eastDungeonDoors, 0, allDoors, index, eastDungeonDoors.Length);
        index += eastDungeonDoors.Length;

        System.Array.Copy(westhDungeonDoors, 0, allDoors, index, westhDungeonDoors.Length);

        return allDoors;
    }

    private void OnDrawGizmos()
    {
        // Outlines the 15 by 1 by 15 ground area in the editor.
        Gizmos.DrawWireCube(transform.position, groundSize);
    }
}
