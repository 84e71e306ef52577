/*
 * Builds a dungeon from hand-placed RoomLayoutDummy markers. Init replaces each marker inside the
 * map with a random library layout that has the same door count on every side, maps the marker's
 * door dummies to the real doors, and readies the room's combat trigger and skin. A second pass
 * then links the doors, and afterwards every RandomOnOff object is randomized. Update lets the 9
 * key cycle the skin of all spawned rooms.
 */
using System.Collections.Generic;
using UnityEngine;

public class DungeonCreator : MonoBehaviour
{
    RoomLayoutDummy[] layoutDummies;


    [SerializeField]
    MapManager mapManager;

    [SerializeField]
    DungeonRoomLib roomLib;

    List<DungeonRoomLayout> rooms = new List<DungeonRoomLayout>();

    int skinID;
    int maxID = 2;

    private void OnValidate()
    {
        if (mapManager == null)
        {
            mapManager = GetComponent<MapManager>();
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            // The field skinID starts at 0 and is applied before it advances, so presses apply 0,
            // 1, 2, 0 and so on; Init's parameter of the same name does not change this field.
            foreach (var room in rooms)
            {
                room.SetSkin(skinID);
            }
            skinID++;
            if(skinID > maxID)
            {
                skinID = 0;
            }
        }
    }

    public void Init(int skinID)
    {
        layoutDummies = FindObjectsOfType<RoomLayoutDummy>();

        foreach (var dummy in layoutDummies)
        {
            if (mapManager.IsOutside(dummy.transform.position))
            {
                Debug.LogWarning("A dummy is outside of map " + dummy.transform.position);
                continue;
            }

            int eastDoorsCount = dummy.EastDoorDumies.Length;
            int westDoorsCount = dummy.WestDoorDumies.Length;
            int northDoorsCount = dummy.NorthDoorDumies.Length;
            int southDoorsCount = dummy.SouthhDoorDumies.Length;

            var fittingLayout = roomLib.GetFittingLayouts(northDoorsCount,
                                                          southDoorsCount,
                                                          westDoorsCount,
                                                          eastDoorsCount);
            if (fittingLayout != null)
            {

                var spawnedLayout = Instantiate(fittingLayout, dummy.transform.position, Quaternion.identity);

                dummy.OrdneDummyTuerEchteTuerZu(spawnedLayout);
                var combattrigger = spawnedLayout.Trigger;
                var doors = spawnedLayout.GetAllDoors();

                combattrigger.SetupDoors(doors);
                spawnedLayout.SetSkin(skinID);
                Debug.Log($"SET SKIN TO {skinID}");
                rooms.Add(spawnedLayout);
            }
            else
            {
                Debug.LogWarning("No fitting laylout found!");
                // This marker stays empty, like one outside the map; the other rooms are still linked.
                continue;
            }
        }
        // Door linking waits for this second pass because a dummy-to-dummy link reads the other
        // marker's real door, which is only set once that marker's room has spawned.
        foreach (var dummy in layoutDummies)
        {
            dummy.ConnectDoors();

        }

        var randomObjects = FindObjectsOfType<RandomOnOff>();
        foreach (var randomObject in randomObjects)
        {
            randomObject.Init();
        }



    }
}
