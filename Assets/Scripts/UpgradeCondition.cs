/*
 * Base contract for upgrade conditions: a threshold, how many times the condition has been met,
 * the steps left, and the raw counter.
 */
using UnityEngine;

public abstract class UpgradeCondition : ScriptableObject
{
    public abstract int GetInitActionAmmount();
    public abstract int CanBeUsedSeveralTimes(UpgradeObserver observer, UpgradeData parentUpgrade);
    public abstract int GetStepsUntilNext(UpgradeObserver observer, UpgradeData parentUpgrade);

    public abstract int FetchAmmountRelevantForUpgrade(UpgradeObserver observer);
}
