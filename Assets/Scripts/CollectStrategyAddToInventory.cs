/*
 * Collect strategy that hands the tool itself to the collector's IToolUser for storage, failing
 * when the collector has no IToolUser.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Collect Add to Slot", menuName = "Tools/Collect/Add To Slot")]
public class CollectStrategyAddToInventory : CollectStrategy
{
    public override bool Collect(ToolBase tool, GameObject collector)
    {
        IToolUser toolUser = collector.GetComponent<IToolUser>();

        if (toolUser != null)
        {
            toolUser.CollectItem(tool);
            return true;
        }
        return false;
    }
}
