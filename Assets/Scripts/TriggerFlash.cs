/*
 * A trigger that, when executed, asks the shared camera flash to play once and then finishes.
 */
using System.Collections;
using UnityEngine;

public class TriggerFlash : TriggerBase
{
    public override void SetActive(bool _active)
    {
        isActive = _active;
    }
    protected override IEnumerator ExecuteTigger()
    {
        CameraFlash.instance.DoFlash();
        yield return null;
    }
}
