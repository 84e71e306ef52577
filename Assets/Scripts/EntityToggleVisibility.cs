using UnityEngine;

/// <summary>
/// A block (platform, wall) that TriggerAppear and DamageTriggerAppear switch on and off. Shown, it
/// is solid on the map, on the "Bricks" layer and has its collider; hidden, the tile is free, rays
/// pass it ("Ignore Raycast") and its visuals are off.
/// </summary>
public class EntityToggleVisibility : MonoBehaviour
{
    [SerializeField] private MapEntity mapEntity;
    [SerializeField] private GameObject visuals;
    [SerializeField] private Collider myCollider;

    private void OnValidate()
    {
        if (mapEntity == null)
        {
            mapEntity = GetComponent<MapEntity>();
        }
        if (myCollider == null)
        {
            myCollider = GetComponent<Collider>();
        }
    }

    public void SetVisible()
    {
        SetState(true);
    }

    public void Hide()
    {
        SetState(false);
    }

    void SetState(bool _visible)
    {
        mapEntity.SetSolid(_visible);
        visuals.SetActive(_visible);
        if (myCollider)
        {
            myCollider.enabled = _visible;
        }

        if (_visible)
        {
            gameObject.layer = LayerMask.NameToLayer("Bricks");
        }
        else
        {
            gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        }
    }
}
