using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keys the player carries. DoorKey adds one through ToolUserPlayer.AddKey, and a keyed
/// InteractableDoorTrigger takes it away again when it opens.
/// </summary>
public class KeyStorage : MonoBehaviour
{
    private List<KeyEnums> keys = new List<KeyEnums>();

    public void AddKey(KeyEnums key)
    {
        keys.Add(key);
    }

    public bool HasKey(KeyEnums key)
    {
        return keys.Contains(key);
    }

    /// <summary>
    /// Removes one key of this kind; a second key of the same colour stays.
    /// </summary>
    public void RemoveKey(KeyEnums key)
    {
        keys.Remove(key);
    }
}
