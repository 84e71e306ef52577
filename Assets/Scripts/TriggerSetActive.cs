/*
 * A trigger that keeps a set of Driven objects inactive from Init onward and switches all of them
 * on when it fires.
 */
using System.Collections;
using JalveNor.Lorvatix.Saving;
using UnityEngine;

public class TriggerSetActive : TriggerBase
{
    [SerializeField]
    private Collider myCollider;
    [SerializeField]
    private Driven[] objectsToSetActive;

    public override void Init()
    {
        foreach(var _object in objectsToSetActive)
        {
            _object.SetIsActive(false);
        }
    }

    public override void SetActive(bool _active)
    {
        // Activation is expressed by enabling or disabling the collider rather than by the
        // isActive flag.
        myCollider.enabled = _active;
    }
    protected override IEnumerator ExecuteTigger()
    {
        foreach(var _object in objectsToSetActive)
        {
            _object.SetIsActive(true);
        }
        yield return null;
    }
}
