/*
 * A trigger that saves all temporary state through TempSaveManager when it fires. Its SetActive
 * does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SavePoint : TriggerBase
{
    protected override IEnumerator ExecuteTigger()
    {
        TempSaveManager.instance.SaveAllTemp();

        yield return null;
    }

    public override void SetActive(bool _active)
    {
        
    }
}
