/*
 * Key item that can always be picked up and adds its KeyEnums value to the user's keys.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DoorKey", menuName = "DoorKey")]
public class DoorKey : ItemsBase
{
    [SerializeField] private KeyEnums key = KeyEnums.None;

    public KeyEnums KeyEnum { get => key; }

    public override bool CanCollect(IToolUser toolUser)
    {
        return true;
    }

    public override bool Collect(IToolUser toolUser)
    {
        toolUser.AddKey(key);
        return true;
    }
}
