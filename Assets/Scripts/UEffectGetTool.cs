/*
 * An upgrade effect that hands the configured tool to the observer's IToolUser component, when one
 * is present, by calling CollectItem once; ResetEffect does nothing.
 */
using JalveNor.Lorvatix.PlayerRelated;
using System.Collections;
using UnityEngine;

[CreateAssetMenu(fileName = "GetTool", menuName = "Upgrade/Effect/AddTool")]
public class UEffectGetTool : UpgradeEffect
{
    [SerializeField]
    private int ammount = 1;
    [SerializeField]
    private ToolBase toolToGet;

    public override IEnumerator DoEffect(UpgradeObserver observer)
    {
        var toolUser = observer.GetComponent<IToolUser>();
        if(toolUser != null)
        {
            toolUser.CollectItem(toolToGet);
        }

        yield return null;
    }

    public override void ResetEffect(UpgradeObserver observer)
    {
        return;
    }
}
