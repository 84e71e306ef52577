using UnityEngine;

/// <summary>
/// Names the one who shoots: bullets carry this ID as their owner, so an enemy's own bullets never
/// hurt it. Each instance gets its own ID, copies of a prefab too.
/// </summary>
public class EntityID : MonoBehaviour
{
    private string entityID;

    public string GetEnityID()
    {
        if (string.IsNullOrEmpty(entityID))
        {
            entityID = gameObject.name + "_" + GetInstanceID();
        }
        return entityID;
    }
}
