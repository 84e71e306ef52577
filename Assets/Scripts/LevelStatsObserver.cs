/*
 * Counts player steps, player deaths and enemy kills by listening to GameEventManager. It exposes
 * the totals as public fields for LevelStatsDisplay. Nothing shown resets them, so they accumulate
 * for the component's lifetime.
 */
using UnityEngine;

public class LevelStatsObserver : MonoBehaviour
{
    public int stepsMade;
    public int died;
    public int killings;

    private void Start()
    {
        GameEventManager.instance.OnPlayerMadeStep += IncreaseStep;
        GameEventManager.instance.OnPlayerDied += IncreaseDied;
        GameEventManager.instance.OnEnemyKilled += IncreaseKillings;
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnPlayerMadeStep -= IncreaseStep;
        GameEventManager.instance.OnPlayerDied -= IncreaseDied;
        GameEventManager.instance.OnEnemyKilled -= IncreaseKillings;
    }

    private void IncreaseStep()
    {
        stepsMade++;
    }

    /// <summary>
    /// Both arguments are ignored, so every OnPlayerDied raise adds one, whatever the killer is.
    /// </summary>
    private void IncreaseDied(GameObject player, GameObject killer)
    {
        died++;
    }

    private void IncreaseKillings(GameObject enemy)
    {
        killings++;
    }
}
