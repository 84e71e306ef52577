/*
 * Passes an open or closed request straight to its linked door.
 */
using UnityEngine;

public class DoorWall : MonoBehaviour
{
    public Door door;

    public void SetOpen(bool _input)
    {
        door.SetDoorState(_input);
    }
}
