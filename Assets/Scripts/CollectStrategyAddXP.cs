/*
 * Collect strategy that adds ammount experience to the collector's ICharacterStats.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Collect Add XP", menuName = "Tools/Collect/Add XP")]
public class CollectStrategyAddXP : CollectStrategy
{
    [SerializeField] int ammount = 10;

    public int Ammount { get => ammount; }

    public override bool Collect(ToolBase tool, GameObject collector)
    {
        ICharacterStats stats = collector.GetComponent<ICharacterStats>();

        if (stats != null)
        {
            stats.AddXP(ammount);
        }
        // Reports success even when no stats component was found.
        return true;
    }
}
