/*
 * Collect strategy that gives the collector one brain cell through its IToolUser and always
 * reports success.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Collect Add Brain", menuName = "Tools/Collect/Add Brain")]
public class CollectStrategyAddBrainCell : CollectStrategy
{
    public override bool Collect(ToolBase tool, GameObject collector)
    {
        collector.GetComponent<IToolUser>().AddBrainCells(1);
        return true;
    }
}
