/*
 * Waits for every enemy in a list to run out of health, then hands off to the subclass's
 * AllAreDead. Start subscribes to each enemy and records the count, and each death event lowers it
 * by one.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class HandleDeadEnemies : MonoBehaviour
{
    public List<DamageHandlerEnemy> enemies;
    int enemyCount;

    private void Start()
    {
        for (int i = 0; i < enemies.Count; i++)
        {
            enemies[i].OnNoMoreHealth += SomeoneDied;
        }

        enemyCount = enemies.Count;
    }

    private void OnDestroy()
    {
        foreach (var item in enemies)
        {
            item.OnNoMoreHealth -= SomeoneDied;
        }
    }

    private void SomeoneDied()
    {
        enemyCount -= 1;
        // An empty list never reaches this point because no event arrives. Detaching the handlers
        // first keeps later events from calling AllAreDead again.
        if (enemyCount == 0)
        {
            foreach (var item in enemies)
            {
                item.OnNoMoreHealth -= SomeoneDied;
            }

            AllAreDead();
        }
    }

    public abstract void AllAreDead();

    private void OnDrawGizmos()
    {
        foreach (var item in enemies)
        {
            if (item != null)
            {
                Gizmos.DrawLine(transform.position, item.transform.position);
            }
        }
        
    }
}
