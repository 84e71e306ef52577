using JalveNor.Lorvatix.Combat;
using UnityEngine;

/// <summary>
/// Opens every block group once the count of registered enemies drops back to zero.
/// </summary>
public class BlockUnblockEnemyDead : MonoBehaviour
{
    public BlockGroup[] blockToUnblock;

    int enemiesAlive = 0;

    /// <summary>
    /// Every enemy a fight brings in counts until it dies.
    /// </summary>
    private void Start()
    {
        CombatManager.OnAppeared += Register;
    }

    private void OnDestroy()
    {
        CombatManager.OnAppeared -= Register;
    }

    public void Register(DrivenBehaviour _drivenBehaviour)
    {
        enemiesAlive++;
        _drivenBehaviour.OnDied += () => OneGotKilled(_drivenBehaviour);
    }

    public void OneGotKilled(DrivenBehaviour drivenBehaviour)
    {
        enemiesAlive --;

        // Only the exact transition to zero unblocks; a kill without a matching Register takes the
        // count below zero, and it never opens.
        if (enemiesAlive == 0)
        {
            for (int i = 0; i < blockToUnblock.Length; i++)
            {
                blockToUnblock[i].Show(false);
            }
        }
    }
}
