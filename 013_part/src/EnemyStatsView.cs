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
    /// This subscribes in Awake but unsubscribes in OnDisable, so re-enabling does not subscribe
    /// again.
    /// </summary>
    private void Awake()
    {
        enemyData = new EnemyData();
        damageHandlerEnemy.OnGotHit += UpdateHealth;
    }

    private void OnDisable()
    {
        damageHandlerEnemy.OnGotHit -= UpdateHealth;
    }





    private void UpdateHealth(int newHealth)
    {
        enemyData.SetHealth(newHealth);
    }



}
