using System.Collections.Generic;
using System.Linq;
using JalveNor.Lorvatix.Combat;
using UnityEngine;

/// <summary>
/// Opens every block group once every registered enemy is dead.
/// </summary>
public class BlockUnblockEnemyDead : MonoBehaviour
{
    public BlockGroup[] blockToUnblock;

    HashSet<DrivenBehaviour> enemies = new HashSet<DrivenBehaviour>();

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
        if (enemies.Add(_drivenBehaviour)) _drivenBehaviour.OnDied += () => OneGotKilled(_drivenBehaviour);
    }

    public void OneGotKilled(DrivenBehaviour drivenBehaviour)
    {
        if (enemies.All(e => e.isDead))
        {
            for (int i = 0; i < blockToUnblock.Length; i++)
            {
                blockToUnblock[i].Show(false);
            }
        }
    }
}
