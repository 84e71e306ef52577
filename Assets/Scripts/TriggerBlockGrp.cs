/*
 * Shows every assigned block group when the trigger fires; SetActive has no effect here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerBlockGrp : TriggerBase
{
    public BlockGroup[] blockGroups;

    protected override IEnumerator ExecuteTigger()
    {
        for (int i = 0; i < blockGroups.Length; i++)
        {
            blockGroups[i].Show(true);
        }

        yield return null;
    }

    public override void SetActive(bool _active)
    {
    }
}
