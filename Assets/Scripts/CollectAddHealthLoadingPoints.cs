/*
 * Collect strategy that gives the collector pointsToAdd health loading points through
 * ICharacterStats, failing when that component is missing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Collect Add Health LoadingPoints", menuName = "Tools/Collect/Add HPLoadingP")]
public class CollectAddHealthLoadingPoints : CollectStrategy
{
    [SerializeField] int pointsToAdd = 1;

    public override bool Collect(ToolBase tool, GameObject collector)
    {
        ICharacterStats stats = collector.GetComponent<ICharacterStats>();

        if (stats != null)
        {
            // Passes on AddHealthLoadingPoints' own result.
            return stats.AddHealthLoadingPoints(pointsToAdd);
        }
        return false;
    }
}
