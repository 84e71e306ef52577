/*
 * Collect strategy that adds a set amount of money to the collector's ICharacterStats.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Collect Add Money", menuName = "Tools/Collect/Add Money")]
public class CollectAddMoney : CollectStrategy
{
    [SerializeField] int ammount = 10;

    public int Ammount { get => ammount; }

    public override bool Collect(ToolBase tool, GameObject collector)
    {
        ICharacterStats stats = collector.GetComponent<ICharacterStats>();

        if (stats != null)
        {
            // AddMoney gives no result, so success here means only that a stats component was
            // found.
            stats.AddMoney(ammount);
            return true;
        }
        return false;
    }
}
