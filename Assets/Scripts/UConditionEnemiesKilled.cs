/*
 * An upgrade condition that is met once for every ammount kills counted since the kill at which
 * the parent upgrade was last rewarded.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemiesKilled", menuName = "Upgrades/Conditions/EnemiesKilled")]
public class UConditionEnemiesKilled : UpgradeCondition
{
    [SerializeField]
    private int ammount = 5;

    public override int CanBeUsedSeveralTimes(UpgradeObserver observer, UpgradeData parentUpgrade)
    {
        int lastKill = observer.GetLastRewardedKill(parentUpgrade);
        int enemiesKilled = observer.EnemiesKilled - lastKill;

        if (enemiesKilled < ammount) return 0;

        // Integer division counts full blocks: with ammount 5, 12 kills since the last reward
        // returns 2, while 4 kills returns 0 through the check above.
        return enemiesKilled / ammount;
    }

    public override int GetStepsUntilNext(UpgradeObserver observer, UpgradeData parentUpgrade)
    {
        int lastKill = observer.GetLastRewardedKill(parentUpgrade);
        int enemiesKilled = observer.EnemiesKilled - lastKill;

        return ammount - (enemiesKilled);
    }

    public override int FetchAmmountRelevantForUpgrade(UpgradeObserver observer)
    {
        return observer.EnemiesKilled;
    }

    public override int GetInitActionAmmount()
    {
        return ammount;
    }
}
