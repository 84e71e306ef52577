/*
 * Toggles a set of objects and visibility entities between shown and hidden each time the trigger
 * fires. visible holds the current state: Awake applies it at load, ExecuteTigger flips it with a
 * punch-scale effect on the trigger, and ApplySave restores it from the temp save and reapplies
 * it. The onOBJ objects are switched only on execute, not in Awake or ApplySave.
 */
using JalveNor.Map;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerAppear : TriggerBase, ITempSaveable
{
    public EntityToggleVisibility[] drivenAppears;
    public GameObject[] onOBJ;

    public bool visible = true;

    private void Awake()
    {
        foreach (var drivenAppear in drivenAppears)
        {
            if (!visible)
            {
                drivenAppear.Hide();
            }
            else
            {
                drivenAppear.SetVisible();
            }
        }
    }


    protected override IEnumerator ExecuteTigger()
    {
        transform.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f, 10, 1);

        // Flipped before it is applied. Starting visible, the first run hides everything and a
        // second run shows it again.
        visible = !visible;
        foreach (var item in onOBJ)
        {
            item.SetActive(visible);
        }
        foreach (var driven in drivenAppears)
        {
            if (!visible)
            {
                driven.Hide();
            }
            else
            {
                driven.SetVisible();
            }
        }


        yield return null;
    }

    /// <summary>
    /// Shown ground becomes solid on the Bricks layer; hidden ground becomes non-solid on the
    /// Ignore Raycast layer.
    /// </summary>
    public void SetVisible(GameObject ground, bool _vis)
    {
        ground.GetComponent<MapEntity>().SetSolid(_vis);
        var mapDefault = LayerMask.NameToLayer("Ignore Raycast");
        var mapMaterial = LayerMask.NameToLayer("Bricks");
        if (_vis)
        {
            ground.layer = mapMaterial;
        }
        else
        {
            ground.layer = mapDefault;
        }

    }

    public override void SetActive(bool _active)
    {
        isActive = _active;
    }

    void OnDrawGizmos()
    {
        if (drivenAppears != null)
        {
            foreach (var driven in drivenAppears)
            {
                Gizmos.color = Color.cyan;

                Gizmos.DrawWireCube(driven.transform.position, Vector3.one);
                Gizmos.DrawLine(this.transform.position, driven.transform.position);
            }
        }
    }

    public object GetSaveInfos()
    {
        return this.visible;
    }

    public void ApplySave(object _infos)
    {
        this.visible = (bool)_infos;

        foreach (var drivenAppear in drivenAppears)
        {
            if (!visible)
            {
                drivenAppear.Hide();
            }
            else
            {
                drivenAppear.SetVisible();
            }
        }
    }
}
