using UnityEngine;

/// <summary>
/// This only holds health pushed from OnGotHit; timer is never set here.
/// </summary>
public class EnemyData
{
    private int health;
    private int timer;

    public void SetHealth(int health)
    {
        this.health = health;

    }
}

public class EnemyStatsView : MonoBehaviour
{
    private EnemyData enemyData;
    [SerializeField] private DamageHandlerEnemy damageHandlerEnemy;

    /// <summary>
    /// This subscribes in Awake and unsubscribes in OnDestroy, so a disabled view stays subscribed.
    /// </summary>
    private void Awake()
    {
        enemyData = new EnemyData();
        damageHandlerEnemy.OnGotHit += UpdateHealth;
    }

    private void OnDestroy()
    {
        damageHandlerEnemy.OnGotHit -= UpdateHealth;
    }





    private void UpdateHealth(int newHealth)
    {
        enemyData.SetHealth(newHealth);
    }



}
