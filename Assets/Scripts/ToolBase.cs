/*
 * Usable tool item combining targeting and effect strategies with a collect strategy that decides
 * what picking it up does. CanCollect gates pickup on ownership and free equip slots for
 * reloadable tools. Collect delegates to the collect strategy with the user's GameObject.
 * GetToolValue and GetDamage derive scores from the effect list.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Tool", menuName = "Tools/BaseTool")]
public class ToolBase : ItemsBase
{
    public Color bubbleColor = Color.white;
    [SerializeField] int bubbleType;
    [SerializeField] UpgradeType upgradeType;
    [SerializeField] int toolSkinID;
    [SerializeField] int apCost = 2;
    [SerializeField] int maxAmmount = 3;
    [SerializeField] bool selfEffect;
    [SerializeField] bool isReloadable = true;
    [SerializeField] EquipStrategy equipStrategy;
    [SerializeField] CollectStrategy collectStrategy;
    [SerializeField] WhereToStore whereToStore;
    [SerializeField] AudioEnums collectSound = AudioEnums.ITEM_COLLECT;

    public TargetBase targetStrategy;
    public EffecStrategy[] effectStrategies;
    [SerializeField] AnimationClip attackLeft;
    [SerializeField] AnimationClip attackRight;
    [SerializeField] AnimationClip attackUp;
    [SerializeField] AnimationClip attackDown;

    [SerializeField] private int initAmmount = 1;

    public int BubbleType { get => bubbleType; }
    public int ToolSkinID { get => toolSkinID; }
    public UpgradeType UpgradeType { get => upgradeType; }
    public CollectStrategy CollectStrategy { get => collectStrategy; }
    public int MaxAmmount { get => maxAmmount; }
    public int ApCost { get => apCost; }
    public bool IsReloadable { get => isReloadable; }
    public int InitAmmount { get => initAmmount; }
    public WhereToStore WhereToStore { get => whereToStore; }
    public AnimationClip AttackLeft { get => attackLeft; }
    public AnimationClip AttackRight { get => attackRight; }
    public AnimationClip AttackUp { get => attackUp; }
    public AnimationClip AttackDown { get => attackDown; }
    /// <summary>
    /// Effects the player who used it
    /// </summary>
    public bool EffectsSelf { get => selfEffect; }
    public AudioEnums CollectSound { get => collectSound; }

    public override bool Collect(IToolUser toolUser)
    {
        // The strategy receives this tool and the user's GameObject, and its result decides
        // whether the pickup counts as taken.
        return collectStrategy.Collect(this, toolUser.GetUserGameObject());
    }

    public override bool CanCollect(IToolUser toolUser)
    {
        // Reloadable tools are refused when already owned or when no equip slot is free, while
        // non-reloadable tools are always accepted. For example, a reloadable tool that is not
        // owned, with zero free slots, gives false.
        if (toolUser.AlreadyOwnsItem(this) && IsReloadable)
        {
            return false;
        }

        if (isReloadable && toolUser.FreeEquipSlots() == 0)
        {
            return false;
        }

        return true;
    }

    public void SetReloadable(bool reloadable)
    {
        isReloadable = reloadable;
    }

    /// <summary>
    /// Sums effect values, scales the sum by the target value and subtracts 0.05 per AP. Effects
    /// worth 2 and 3 with target value 1.5 and apCost 2 give 5 × 1.5 − 0.1 = 7.4.
    /// </summary>
    public float GetToolValue()
    {
        float toolValue = 0;
        float apCostMultiplier = 0.05f;
        foreach (var item in effectStrategies)
        {
            toolValue += item.GetEffectValue();
        }

        toolValue *= targetStrategy.GetTargetValue();
        toolValue -= apCost * apCostMultiplier;
        return toolValue;
    }

    public int GetDamage()
    {
        // Total damage is the plain sum over all effect strategies.
        int dmg = 0;
        foreach (var eff in effectStrategies)
        {
            dmg += eff.GetDamage();
        }
        return dmg;
    }
}
