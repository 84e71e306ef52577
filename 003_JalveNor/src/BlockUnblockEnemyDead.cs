using UnityEngine;

/// <summary>
/// Opens every block group once the count of registered enemies drops back to zero.
/// </summary>
public class BlockUnblockEnemyDead : MonoBehaviour
{
    public BlockGroup[] blockToUnblock;

    int enemiesAlive = 0;

    public void Register(DrivenBehaviour _drivenBehaviour)
    {
        enemiesAlive++;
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
