using System;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeStepSkipper : MonoBehaviour
{
    [SerializeField] private UpgradeStorage upgradeStorage;
    private List<UpgradeData> activeUpgradesWhenOpeningUpgradeMenu = new List<UpgradeData>();

    public Action<int> OnSkippingStepsChanged;
    private GameStates lastState; 
    private void Start()
    {
        GameEventManager.instance.OnStateChanged += StateChanged;
        upgradeStorage.OnActiveUpgradesUpdated += UpgradesUpdated;
        activeUpgradesWhenOpeningUpgradeMenu = new List<UpgradeData>(upgradeStorage.ActiveUpgrades);
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnStateChanged -= StateChanged;
        upgradeStorage.OnActiveUpgradesUpdated -= UpgradesUpdated;
    }

    /// <summary>
    /// Its result is discarded; only the state change reports skipping steps.
    /// </summary>
    private void UpgradesUpdated(List<UpgradeData> upgradeDatas)
    {
        CalculateSkippingSteps(upgradeStorage.ActiveUpgrades);
    }

    /// <summary>
    /// Takes a snapshot on entering the workbench. On returning to play, it reports the storage
    /// space of upgrades added meanwhile and clears the snapshot.
    /// </summary>
    private void StateChanged(GameStates gameState)
    {
        if (lastState == GameStates.Upgradestore && gameState == GameStates.Gameplay)
        {
            int skippingSteps = CalculateSkippingSteps(upgradeStorage.ActiveUpgrades);
            activeUpgradesWhenOpeningUpgradeMenu = new List<UpgradeData>();
            OnSkippingStepsChanged?.Invoke(skippingSteps);
        }
        else if (gameState == GameStates.Upgradestore)
        {
            activeUpgradesWhenOpeningUpgradeMenu = new List<UpgradeData>(upgradeStorage.ActiveUpgrades);
		}
        lastState = gameState;
    }

    /// <summary>
    /// An upgrade counts as new when no snapshot entry shares its UniqueID, and its StorageSpace is
    /// added. Two new upgrades of sizes 1 and 2 give 3.
    /// </summary>
    private int CalculateSkippingSteps(List<UpgradeData> currentActiveUpgrades)
    {
        int amountToSkip = 0;
        foreach (var upgrade in currentActiveUpgrades)
        {
            bool isNew = true;
            foreach (var oldUpgrade in activeUpgradesWhenOpeningUpgradeMenu)
            {
                if (oldUpgrade.UniqueID == upgrade.UniqueID)
                {
                    isNew = false;
                }
            }

            if (isNew)
            {
                amountToSkip += upgrade.StorageSpace;
                Debug.Log("addded skippingSteps of" + upgrade.UniqueID);
            }
        }

        return amountToSkip;
    }
}
