/*
 * Activates every assigned Driven when the trigger fires and draws editor lines to them. It saves
 * and restores its trigger state through ITempSaveable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerActivateDriven : TriggerBase, ITempSaveable
{
    [SerializeField] private Driven[] drivens;
    [SerializeField] bool setActive;

    public Driven[] Drivens { set => drivens = value; }

    protected override IEnumerator ExecuteTigger()
    {
        foreach (var driven in drivens)
        {
            driven.SetIsActive(true);
        }
        yield return null;
    }

    public override void SetActive(bool _active)
    {
    }

    void OnDrawGizmos()
    {
        foreach (var driven in drivens)
        {
            Gizmos.DrawLine(this.transform.position, driven.transform.position);
        }
    }

    public object GetSaveInfos()
    {
        return triggerState;
    }

    /// <summary>
    /// Expects the TriggerStates value returned by GetSaveInfos; any other type fails the cast.
    /// </summary>
    public void ApplySave(object _infos)
    {
        triggerState = (TriggerStates)_infos;
    }
}
