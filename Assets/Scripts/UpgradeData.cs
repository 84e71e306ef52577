using UnityEngine;

/// <summary>
/// An upgrade the player can own and equip: it takes StorageSpace brain cells while equipped,
/// modifies the tools of its upgrade type and may carry a conditional or static effect.
/// </summary>
[CreateAssetMenu(fileName = "Upgrade", menuName = "Upgrades/Upgrade")]
public class UpgradeData : ItemsBase
{
    [SerializeField] private int storageSpace = 1;
    [SerializeField] private ToolUpgrade toolEffektModifier;
    [SerializeField] private UpgradeEffect upgradeEffect;
    [SerializeField] private UpgradeCondition upgradeCondition;

    public int StorageSpace { get => storageSpace; }
    public UpgradeEffect UpgradeEffect { get => upgradeEffect; }
    public UpgradeCondition UpgradeCondition { get => upgradeCondition; }

    public ToolUpgrade GetToolEffektModifier()
    {
        return toolEffektModifier;
    }

    /// <summary>
    /// The upgrade goes into the collector's UpgradeStorage; false when it is owned already.
    /// </summary>
    public override bool Collect(IToolUser toolUser)
    {
        UpgradeStorage storage = toolUser.GetUserGameObject().GetComponent<UpgradeStorage>();
        return storage.AddNewUpgrade(this);
    }

    public override bool CanCollect(IToolUser toolUser)
    {
        UpgradeStorage storage = toolUser.GetUserGameObject().GetComponent<UpgradeStorage>();
        return !storage.HasUpgrade(this);
    }
}
