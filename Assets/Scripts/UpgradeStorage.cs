/*
 * Tracks which upgrades are owned and which are active, keeping the summed StorageSpace of active
 * upgrades within spaceAvailable when activating. Activation raises OnActiveUpgradesUpdated and
 * then OnUpgradeActivated, and capacity changes raise OnSpaceChanged; the slot HUD listens to
 * both. For saving, both lists are reduced to UniqueID strings plus the capacity. On load, those
 * IDs are resolved back to assets through the UpgradeLib.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
public class UpgradeStorage : MonoBehaviour, ISave
{
    #region privates and serialized
    [SerializeField] private UIFillTweener uIFillTweener;
    [SerializeField] private UpgradeUi upgradeUi;
    [SerializeField] private UpgradeLib upgradeLib;
    /// <summary>
    /// Starting capacity in storage-space units. It is saved, restored and raised through
    /// AddSpaceAvailable.
    /// </summary>
    private int spaceAvailable = 4;
    /// <summary>
    /// Only CanAddMoreCells checks this ceiling; AddSpaceAvailable itself does not clamp to it.
    /// </summary>
    private int maxCells = 11;
    private List<UpgradeData> activeUpgrades = new List<UpgradeData>();
    private List<UpgradeData> availableUpgrades = new List<UpgradeData>();    
    #endregion

    #region static
    public static Action<List<ToolUpgrade>> OnUpgradeUpdated;
    #endregion

    public Action<UpgradeData> OnUpgradeActivated;
    public Action<UpgradeData> OnUpgradeDisabled;
    public Action<UpgradeData> OnAddedNewUpgrade;
    public Action<List<UpgradeData>> OnActiveUpgradesUpdated;
    public Action<List<UpgradeData>> OnSpaceChanged;
    public UnityEvent OnUpgradeAddUE;
    [System.Serializable]
    struct SaveData
    {
        string[] availableUpgrades;
        string[] activeUpgrades;
        int spaceAvailable;

        public SaveData(string[] availableUpgrades, string[] activeUpgrades, int spaceAvailable)
        {
            this.availableUpgrades = availableUpgrades;
            this.activeUpgrades = activeUpgrades;
            this.spaceAvailable = spaceAvailable;
        }

        public string[] AvailableUpgrades { get => availableUpgrades; set => availableUpgrades = value; }
        public string[] ActiveUpgrades { get => activeUpgrades; set => activeUpgrades = value; }
        public int SpaceAvailable { get => spaceAvailable; set => spaceAvailable = value; }
    }

    public int SpaceAvailable => spaceAvailable;
    public List<UpgradeData> ActiveUpgrades => activeUpgrades;
    public List<UpgradeData> AvailableUpgrades => availableUpgrades;

    #region methods

    /// <summary>
    /// Returns false with no side effects when the new total would exceed capacity. For example,
    /// with 4 space and 3 used, a cost-2 upgrade gives 3 + 2 = 5 &gt; 4, so it fails. Neither
    /// ownership nor current activation is checked, so an upgrade that is already active is added
    /// again if space allows.
    /// </summary>
    public bool TryToActivateUpgrade(UpgradeData data)
    {
        if (SpaceUsed() + data.StorageSpace > spaceAvailable)
        {
            return false;
        }

        activeUpgrades.Add(data);
        OnActiveUpgradesUpdated.Invoke(activeUpgrades);
        OnUpgradeActivated?.Invoke(data);

        return true;
    }

    /// <summary>
    /// Remove takes out one occurrence, and events fire only when the upgrade was present.
    /// </summary>
    public void DeactivateUpgrade(UpgradeData data)
    {
        if (activeUpgrades.Contains(data))
        {
            activeUpgrades.Remove(data);
            OnActiveUpgradesUpdated.Invoke(activeUpgrades);
            OnUpgradeDisabled?.Invoke(data);
        }
    }

    public int SpaceUsed()
    {
        int used = 0;
        foreach (var item in activeUpgrades)
        {
            used += item.StorageSpace;
        }

        return used;
    }

    /// <summary>
    /// Checks ownership through the available list, not activation.
    /// </summary>
    public bool HasUpgrade(UpgradeData upgradeData)
    {
        return availableUpgrades.Contains(upgradeData);
    }

    /// <summary>
    /// A duplicate returns false and raises no events. Otherwise the C# event, the UnityEvent and
    /// the global game event manager are all notified.
    /// </summary>
    public bool AddNewUpgrade(UpgradeData upgrade)
    {
        if (availableUpgrades.Contains(upgrade))
        {
            return false;
        }
        availableUpgrades.Add(upgrade);
        OnAddedNewUpgrade?.Invoke(upgrade);
        OnUpgradeAddUE?.Invoke();

        GameEventManager.instance.NewUpgradeAdded();

        return true;
    }

    /// <summary>
    /// As an iterator, this yields lazily, so it reflects activeUpgrades at the time of enumeration
    /// rather than at the time of the call.
    /// </summary>
    public IEnumerable<ToolUpgrade> GetUpgradeEffectModifier(UpgradeType upgradeType)
    {
        if (activeUpgrades == null)
		{
            yield break;
		}
		
        foreach (var upgrade in activeUpgrades)
        {
            if (upgrade.GetToolEffektModifier().upgradeType == upgradeType)
            {
                yield return upgrade.GetToolEffektModifier();
            }
        }
    }
    #endregion

    /// <summary>
    /// Stores IDs instead of asset references, keeping each list's order, so the save data is plain
    /// strings plus an int.
    /// </summary>
    public object CapturePersistantState()
    {
        List<string> availableUpgradesIDs = new List<string>();
        List<string> activeUpgradesIDs = new List<string>();
        foreach (var upgrade in availableUpgrades)
        {
            availableUpgradesIDs.Add(upgrade.UniqueID);
        }
        foreach (var upgrade in activeUpgrades)
        {
            activeUpgradesIDs.Add(upgrade.UniqueID);
        }
        return new SaveData(availableUpgradesIDs.ToArray(), activeUpgradesIDs.ToArray(), spaceAvailable);
    }

    /// <summary>
    /// Each saved owned ID that the library resolves is re-added through AddNewUpgrade, which
    /// raises its events. It is also put in the active list when its ID appears among the saved
    /// active IDs. This activation bypasses both the space check and OnActiveUpgradesUpdated. IDs
    /// that do not resolve are skipped. Capacity is assigned last and replaces the current value.
    /// </summary>
    public void RestorePersistentState(object state)
    {
        if (state == null)
            return;

        SaveData saveData = (SaveData)state;

        foreach (var upgradeAsStrings in saveData.AvailableUpgrades)
        {
            UpgradeData fetchedUpgrade = upgradeLib.GetToolViaiD(upgradeAsStrings);
            if (fetchedUpgrade == null)
                continue;
            AddNewUpgrade(fetchedUpgrade);
            foreach (var activeUpgrade in saveData.ActiveUpgrades)
            {
                if (activeUpgrade == fetchedUpgrade.UniqueID)
                {
                    activeUpgrades.Add(fetchedUpgrade);
                    OnUpgradeActivated?.Invoke(fetchedUpgrade);
                }
            }
        }
        spaceAvailable = saveData.SpaceAvailable;
    }

    /// <summary>
    /// A negative amount shrinks capacity. The active list is passed along so that handlers can
    /// compare used space against the new capacity.
    /// </summary>
    public void AddSpaceAvailable(int ammountToAdd)
	{
        spaceAvailable += ammountToAdd;
		OnSpaceChanged?.Invoke(ActiveUpgrades);
	}

    /// <summary>
    /// True while capacity is below maxCells; for example, 10 out of 11 still allows one more.
    /// </summary>
    public bool CanAddMoreCells()
	{
        return spaceAvailable < maxCells; 
	}
}
