using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UpgardeMiddleware;
public class UpgradeObserver : MonoBehaviour
{
    private List<UpgradeData> activeUpgrades = new List<UpgradeData>();
    private Dictionary<UpgradeData, int> conditionProgress = new Dictionary<UpgradeData, int>();
    private int enemiesKilled;
    [SerializeField] private UpgradeStorage upgradeStorage;
    public int EnemiesKilled => enemiesKilled; 

    public static UpgradeObserver Instance;
    public Action<UpgradeData> OnUpgradeEnabled;
    public Action<List<UpgradeData>> OnUpgradesUpdated;
    public Action<UpgradeData, int, int> OnUpgradeLoadChanged;


	private void OnValidate()
	{
        if (!upgradeStorage)
        {
            upgradeStorage = GetComponent<UpgradeStorage>();
        }
    }

	void OnEnable()
    {
        upgradeStorage.OnUpgradeActivated += AddActiveUpgrade;
        upgradeStorage.OnUpgradeDisabled += RemoveUpgrade;
    }

    void OnDisable()
    {
        upgradeStorage.OnUpgradeDisabled -= RemoveUpgrade;
        upgradeStorage.OnUpgradeActivated -= AddActiveUpgrade;
    }

    private void Start()
    {
        GameEventManager.instance.OnEnemyFalls += EnemyKilled;
        GameEventManager.instance.OnEnemyKilled += EnemyKilled;
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnEnemyFalls -= EnemyKilled;
        GameEventManager.instance.OnEnemyKilled -= EnemyKilled;
    }

    public int GetLastRewardedKill(UpgradeData upgrade)
    {
        if (conditionProgress.TryGetValue(upgrade, out int lastKill))
        {
            return lastKill;
        }
        return 0;
    }

    public void SetLastRewardedKill(UpgradeData upgrade, int value)
    {
        conditionProgress[upgrade] = value;
    }

    /// <summary>
    /// Runs each timer upgrade's effect once for every time its condition allows, waiting for each
    /// effect to finish. It then records the current kill count as the last reward, so the same
    /// kills are not counted again.
    /// </summary>
    public IEnumerator HandleUpgrades()
    {
        foreach (var upgrade in activeUpgrades.ToArray())
        {
            if (activeUpgrades.Contains(upgrade) && upgrade.UpgradeCondition != null && upgrade.GetToolEffektModifier().upgradeType == UpgradeType.UpgradeTimer)
            {
                int howOftenWillUpgradeBeAplied = upgrade.UpgradeCondition.CanBeUsedSeveralTimes(this, upgrade);

                if (howOftenWillUpgradeBeAplied > 0)
                {
                    for (int i = 0; i < howOftenWillUpgradeBeAplied; i++)
                    {
                        OnUpgradeEnabled?.Invoke(upgrade);
                        yield return StartCoroutine(upgrade.UpgradeEffect.DoEffect(this));
                    }

                    SetLastRewardedKill(upgrade, EnemiesKilled);
                }

                // The HUD countdown is sent after firing, so it shows progress toward the next
                // trigger.
                int timesLeftUntilExcecution = upgrade.UpgradeCondition.GetStepsUntilNext(this, upgrade);
                OnUpgradeLoadChanged?.Invoke(upgrade, timesLeftUntilExcecution, upgrade.UpgradeCondition.GetInitActionAmmount());
                Debug.Log(upgrade + " " + timesLeftUntilExcecution);
            }
        }
    }

    /// <summary>
    /// Also pushes the current countdowns to the HUD as it checks. Returns true when any timer
    /// upgrade is due, without running its effect or changing its progress.
    /// </summary>
    public bool FrequentUpgradeWillBeAplied()
    {
        foreach (var upgrade in activeUpgrades)
        {
            if (upgrade.UpgradeCondition != null && upgrade.GetToolEffektModifier().upgradeType == UpgradeType.UpgradeTimer)
            {
                int howOftenWillUpgradeBeAplied = upgrade.UpgradeCondition.CanBeUsedSeveralTimes(this, upgrade);
                int timesLeftUntilExecution = upgrade.UpgradeCondition.GetStepsUntilNext(this, upgrade);
                OnUpgradeLoadChanged?.Invoke(upgrade, timesLeftUntilExecution,  upgrade.UpgradeCondition.GetInitActionAmmount());
                if (howOftenWillUpgradeBeAplied > 0)
                {
                    for (int i = 0; i < howOftenWillUpgradeBeAplied; i++)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The baseline is the current relevant count, so progress starts from activation and not from
    /// zero. Static upgrades apply their effect at once.
    /// </summary>
    private void AddActiveUpgrade(UpgradeData upgradeData)
    {
        activeUpgrades.Add(upgradeData);
        if (upgradeData.UpgradeCondition != null)
        {
            SetLastRewardedKill(upgradeData, upgradeData.UpgradeCondition.FetchAmmountRelevantForUpgrade(this));
        }
        OnUpgradesUpdated?.Invoke(activeUpgrades);

        if (upgradeData.GetToolEffektModifier().upgradeType == UpgradeType.UpgardeStatic)
        {
            StartCoroutine(upgradeData.UpgradeEffect.DoEffect(this));
        }
    }

    /// <summary>
    /// Sends zero load so the HUD clears, and resets progress before removal. Static effects are
    /// then undone.
    /// </summary>
    private void RemoveUpgrade(UpgradeData upgradeData)
    {
        OnUpgradeLoadChanged?.Invoke(upgradeData, 0, 0);
        SetLastRewardedKill(upgradeData, 0);
        activeUpgrades.Remove(upgradeData);
        OnUpgradesUpdated?.Invoke(activeUpgrades);
        if (upgradeData.GetToolEffektModifier().upgradeType == UpgradeType.UpgardeStatic)
        {
            upgradeData.UpgradeEffect.ResetEffect(this);
        }
    }

    /// <summary>
    /// Falls and kills both count toward the total.
    /// </summary>
    private void EnemyKilled(GameObject target)
	{
        enemiesKilled++; 
    }
}
