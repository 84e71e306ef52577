/*
 * Acts as the player's side of the tool system. It reads the selected drink, runs its targeting
 * and effects, and offers tools player services such as shooting, spawning objects, beaming, and
 * adding keys or brain cells. DoAll is the main flow: a coroutine that runs the drink's target
 * strategy every frame on player input until confirm, cancel or a drink switch. It then plays each
 * effect strategy in order, removes a step from the drink, and reports through its callback
 * whether the world may continue. CollectItem routes picked-up tools into drink slots or stats
 * modifiers and raises events for the UI, whose callbacks refresh the slots.
 */
using JalveNor.Map;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ToolUserPlayer : MonoBehaviour, IToolUser
{
    public static Action<DrinkSetupUi> OnStartEquipping;

    public bool targetSuccess = false;
    /// <summary>
    /// True while DoAll's targeting loop runs; each exit path sets it back to false.
    /// </summary>
    public bool targeting = false;

    public static Action<ToolBase> usedEffect;
    public Action OnCollectNotSucessfull;
    public Action OnNextTarget;
    public Action OnEquiping;
    public Action<ToolBase> OnDoingEffect;
    public Action<Vector3, ToolBase, DrinkSetupUi, Action> OnAddItemToSlot;
    public Action<Vector3, ToolBase, Action> OnAddedStatsModifier;
    public UnityEvent OnAddedItemToBag;

    [SerializeField] private DrinkStorage drinksStorage;
    [SerializeField] private ToolTargetingFeedback toolTargetingFeedback;
    [SerializeField] MouseManager mouseManager;
    [SerializeField] private InputUpdate playerInput;
    [SerializeField] private UpgradeStorage upgradeStorage;
    [SerializeField] private RectTransform statsTransform;

    [SerializeField] private MapEntity myEntity;

    public enum ToolStatus
    {
        NothingSelected,
        NotLoaded,
        Ready
    }

    /// <summary>
    /// Fills myEntity from this object in the editor when it is left empty; Shoot reads its start
    /// tile from this field.
    /// </summary>
    private void OnValidate()
    {
        if (myEntity == null)
        {
            myEntity = GetComponent<MapEntity>();
        }
    }

    private void Start()
    {
        // The event only raises a flag; DoAll polls it each frame to abort targeting when the
        // player switches drink.
        GameEventManager.instance.OnNewDrinkSelected += NewDrinkSelected;
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnNewDrinkSelected -= NewDrinkSelected;
    }

    /// <summary>
    /// Set by the drink-selected event and cleared at the start of each DoAll, so only a switch
    /// during that run aborts it.
    /// </summary>
    bool newDrinkSelected = false;
    /// <summary>
    /// Read and set by tools through the accessors below; ResetDamageModifier puts it back to 1.
    /// </summary>
    int damageModifier = 1;

    private void NewDrinkSelected()
    {
        newDrinkSelected = true;
    }

    /// <summary>
    /// Checks run in order: no drink selected gives NothingSelected, a drink whose CanBeUsed is
    /// false gives NotLoaded, and anything else gives Ready.
    /// </summary>
    public ToolStatus GetToolStatus()
    {
        if (drinksStorage.GetSelectedDrink() == null)
        {
            return ToolStatus.NothingSelected;
        }
        if (drinksStorage.GetSelectedDrink() && !drinksStorage.GetSelectedDrink().CanBeUsed())
        {
            return ToolStatus.NotLoaded;
        }
        return ToolStatus.Ready;
    }

    /// <summary>
    /// FinishedAndContinuewithWorld gets true when the effects ran, false on cancel or on a confirm
    /// without a valid target, and GameSettings.changeToolCostStep when the drink was switched
    /// mid-targeting. With removeStep false, the effect runs without using up a step of the drink.
    /// </summary>
    public IEnumerator DoAll(Action<bool> FinishedAndContinuewithWorld, Func<bool> toolCancelCondition, Func<bool> toolConfirmCondition, bool removeStep = true)
    {
        ToolBase drink = drinksStorage.GetSelectedDrink().Tool;

        newDrinkSelected = false;

        yield return new WaitForEndOfFrame();

        ToolData data = new ToolData(this);

        data.playerPosAtEffectStart = GetTilePosition();
        // Upgrades matching the drink's UpgradeType are fetched once and carried in ToolData to
        // the targeting and effect strategies.
        data.SetUpgrades(upgradeStorage.GetUpgradeEffectModifier(drink.UpgradeType));

        Vector3Int preview = GetTilePosition();

        // Paired with TargetFinished on every way out of the loop below, including the successful
        // path after it.
        GameEventManager.instance.TargetStarted();

        data.playerPosAtEffectStart = preview;

        if (drink == null)
        {
            FinishedAndContinuewithWorld.Invoke(true);
        }

        drink.targetStrategy.InitTargeting(data);
        // The drink in use is lit while it aims; ResetTargeting greys it when targeting ends.
        toolTargetingFeedback.SetupTargeting(new Sprite[] { drink.SpriteAsset.UiSprite });
        toolTargetingFeedback.SelectTool(0);
        OnNextTarget?.Invoke();
        targeting = true;

        // Holds the strategy's latest verdict; only TARGETVALID lets a confirm go on to the
        // effects.
        TargetState targetState = TargetState.RUNNING;

        while (targeting)
        {
            targetState = drink.targetStrategy.DoTargeting(data, playerInput.GetInput());

            // Checked first, so a drink switch wins over a confirm or cancel in the same frame.
            if (newDrinkSelected)
            {
                FinishedAndContinuewithWorld.Invoke(GameSettings.changeToolCostStep);

                drink.targetStrategy.EndTargeting(data);
                toolTargetingFeedback.ResetTargeting();
                GameEventManager.instance.TargetFinished();

                targeting = false;
                yield break;
            }

            if (toolConfirmCondition.Invoke())
            {
                // A valid confirm only clears targeting. The rest of this pass still runs, so a
                // cancel in the same frame still aborts; otherwise the loop ends and the effects
                // follow.
                targeting = false;
                if (targetState != TargetState.TARGETVALID)
                {
                    FinishedAndContinuewithWorld.Invoke(false);

                    drink.targetStrategy.EndTargeting(data);

                    toolTargetingFeedback.ResetTargeting();
                    GameEventManager.instance.TargetFinished();
                    targeting = false;

                    yield break;
                }
            }

            // Storage keeps receiving input every frame while aiming.
            drinksStorage.UpdateStorageInput(playerInput.GetInput());

            if (toolCancelCondition.Invoke())
            {
                FinishedAndContinuewithWorld.Invoke(false);

                drink.targetStrategy.EndTargeting(data);

                toolTargetingFeedback.ResetTargeting();
                GameEventManager.instance.TargetFinished();
                targeting = false;
                yield break;
            }

            yield return null;
        }

        // Each effect computes from data the player's tile after it; preview keeps the last
        // effect's result.
        foreach (EffecStrategy effect in drink.effectStrategies)
        {
            preview = effect.GetPositionAfterEffect(data);
        }


        drink.targetStrategy.EndTargeting(data);
        GameEventManager.instance.TargetFinished();

        // Raised once per confirmed targeting, before any effect runs.
        OnDoingEffect?.Invoke(drink);

        // Effects run one after another: each coroutine finishes, then one more frame passes
        // before the next starts.
        foreach (EffecStrategy effect in drink.effectStrategies)
        {
            yield return StartCoroutine(effect.DoingEffectViaUser(data));
            yield return null;
        }

        //Attention: this is a bit fusky we need to remove a step before reseting feedback set
        //because else feedback would be gone already but the remove step check would fail
        if (removeStep)
        {
            drinksStorage.RemoveStepFromSelected();
        }

        toolTargetingFeedback.ResetTargeting();
        GetComponent<PlayerMovementTileBased>().ResetWalkValues();

        // Only reached after a confirmed valid target, and it always reports true.
        FinishedAndContinuewithWorld.Invoke(true);

        yield return null;
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public Vector3Int GetTilePosition()
    {
        return GetComponent<MapEntity>().GetTilePos();
    }

    /// <summary>
    /// Takes a pooled bullet and returns without firing when the pool hands back none. Every
    /// MULTIPLIERDAMAGE upgrade adds its damage and speed increases to the given stats. For
    /// example, base damage 2 with upgrades of +1 and +2 fires at 5.
    /// </summary>
    public void Shoot(BulletStats bulletStats, Vector3Int _dir)
    {
        DrivenBullet bullet = Pool.instance.GetPlayerBullet();

        if (!bullet)
        {
            return;
        }

        int damageBoost = 0;
        int bulletSpeedBoost = 0;

        foreach (var upgrade in upgradeStorage.GetUpgradeEffectModifier(UpgradeType.MULTIPLIERDAMAGE))
        {
            damageBoost += upgrade.damageIncrease;
            bulletSpeedBoost += upgrade.bulletSpeedIncrease;
        }

        bulletStats.speed += bulletSpeedBoost;
        bulletStats.damage += damageBoost;

        Vector3Int startPos = myEntity.GetTilePos();

        bullet.Init(_dir, startPos, false, GetComponent<EntityID>().GetEnityID(), bulletStats);
    }

    /// <summary>
    /// Spawns a copy at the tile, registers it on the map if it has a MapEntity, and, if it has a
    /// Driven, adds it to the driver and calls its Init.
    /// </summary>
    public void AddObjectToScene(GameObject newGameObject, Vector3Int tilePos)
    {
        GameObject _go = GameObject.Instantiate(newGameObject, tilePos, Quaternion.identity);
        MapEntity _mapEntity = _go.GetComponent<MapEntity>();
        Driven _driven = _go.GetComponent<Driven>();

        if (_mapEntity)
        {
            MapManager.instance.AddEntityToMap(_mapEntity, tilePos);
        }
        if (_driven)
        {
            FindObjectOfType<DriverLinearv02>().AddDriven(_driven);
            _driven.Init();
        }
    }

    public GameObject GetUserGameObject()
    {
        return transform.gameObject;
    }

    /// <summary>
    /// Converts the mouse position, with z 0, to world space and drops y on both that point and the
    /// player. It returns the horizontal difference between them, not normalized.
    /// </summary>
    public Vector3 GetAimDir()
    {
        Vector3 mouseWorld2d = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));

        mouseWorld2d = new Vector3(mouseWorld2d.x, 0, mouseWorld2d.z);
        return mouseWorld2d - new Vector3(transform.position.x, 0, transform.position.z);
    }

    public void BeamTo(Vector3Int tilePos)
    {
        GetComponent<PlayerMovementTileBased>().BeamTo(tilePos);
    }

    public PlayerStats GetStats()
    {
        return GetComponent<PlayerStats>();
    }

    public DrinkSetupUi GetSelectedIngredient()
    {
        return drinksStorage.GetSelectedDrink();
    }

    public RectTransform GetStatsTransform()
    {
        return statsTransform;
    }

    public int GetDamageModifier()
    {
        return damageModifier;
    }

    public void SetDamageModifier(int modifier)
    {
        damageModifier = modifier;
    }

    public void ResetDamageModifier()
    {
        damageModifier = 1;
    }

    public void FillAllDrinks()
    {
        drinksStorage.LoadAllDrinkstoTheMax();
    }

    private void SlotAddedFinished()
    {
        drinksStorage.UpdateSlotsUi();
    }
    private void StatsModFinished()
    {
        drinksStorage.UpdateSlotsUi();
    }



    /// <summary>
    /// Returns true when the item is taken. An inventory item needs a free slot from drinksStorage;
    /// stats modifiers and instant effects are always accepted. In any other case, such as an
    /// inventory item with every slot full, OnCollectNotSucessfull fires and false is returned.
    /// </summary>
    public bool CollectItem(ToolBase item)
    {
        if (item.WhereToStore == WhereToStore.INVENTORY)
        {
            DrinkSetupUi freeSlot = drinksStorage.GetFreeSlot(item);

            if (freeSlot != null)
            {
                drinksStorage.AddNewDrink(item, item.InitAmmount, freeSlot);

                // Bag slots get no completion callback, so the slot UI is refreshed through
                // SlotAddedFinished only when the item lands in a non-bag slot.
                if (freeSlot.IsBagSlot)
                {
                    OnAddItemToSlot?.Invoke(this.transform.position, item, freeSlot, null);
                }
                else
                {
                    OnAddItemToSlot?.Invoke(this.transform.position, item, freeSlot, SlotAddedFinished);

                }

                freeSlot.Glow();
                return true;
            }
        }
        else if (item.WhereToStore == WhereToStore.STATSMODIFIER)
        {
            OnAddedStatsModifier?.Invoke(this.transform.position, item, StatsModFinished);
            return true;
        }
        else if (item.WhereToStore == WhereToStore.INSTANTFX)
        {
            return true;
        }

        OnCollectNotSucessfull?.Invoke();
        return false;
    }

    /// <summary>
    /// Compares the tool by reference against each owned drink's Tool; a null owned list counts as
    /// owning nothing.
    /// </summary>
    public bool AlreadyOwnsItem(ToolBase tool)
    {
        if (drinksStorage.OwnedDrinks == null)
        {
            return false;
        }

        foreach (var ownedDrink in drinksStorage.OwnedDrinks)
        {
            if (tool == ownedDrink.Tool)
            {
                return true;
            }
        }

        return false;
    }

    public int FreeEquipSlots()
    {
        return drinksStorage.FreeSlots();
    }

    public void SetAnimtorLookDir(Vector3 animtorLookDir)
    {
        GetComponent<PlayerAnimation>().UpdateMoveDirection(animtorLookDir);
    }

    public void AddKey(KeyEnums doorKey)
    {
        GetComponent<KeyStorage>().AddKey(doorKey);
    }

    public void AddBrainCells(int cellsToAdd)
    {
        upgradeStorage.AddSpaceAvailable(cellsToAdd);
    }

    public bool CanAddBrainCells()
    {
        return upgradeStorage.CanAddMoreCells();
    }

    public void SpawnTimedBomb(Vector3Int tilePos, BombBase bombBase)
    {
        Pool.instance.PlaceBomb(tilePos, bombBase); 
    }
}
