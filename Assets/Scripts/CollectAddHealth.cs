/*
 * Collect strategy that heals the collector by healthToAdd through its ICharacterStats component,
 * failing when that component is missing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Collect Add Health", menuName = "Tools/Collect/Add Health")]
public class CollectAddHealth : CollectStrategy
{
    [SerializeField] int healthToAdd = 10;
    public override bool Collect(ToolBase tool, GameObject collector)
    {
        ICharacterStats stats = collector.GetComponent<ICharacterStats>();

        if (stats != null)
        {
            // Success is whatever AddHealth reports, and a false result leaves the pickup
            // uncollected.
            return stats.AddHealth(healthToAdd);
        }
        return false;
    }

}
