/*
 * Keeps track of which tools sit in the drink, item and bag slots of the inventory UI, which slot
 * is selected, and whether the drink and bag menus are shown. Tools enter through AddNewDrink,
 * usually into a slot found by GetFreeSlot. They leave through DropItem or RemoveStepFromSelected,
 * and they move between slots through drag events from ItemDraggerManager. filledSlots lists slots
 * that have received a tool. selectedSlot is the slot whose changes go out through
 * OnDrinkLoadChanged, OnNewDrinkSelected and GameEventManager. Saving stores a tool ID and an
 * amount for each filled slot, and restoring looks the tools up again in ToolDataBase.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DrinkStorage : MonoBehaviour, ISave
{
   /// <summary>
   /// Slots in the order they received a tool. A drag into an empty slot replaces the entry in
   /// place, so the order is kept, and RemoveStepFromSelected falls back to the first entry.
   /// </summary>
   private List<DrinkSetupUi> filledSlots = new List<DrinkSetupUi>();
   /// <summary>
   /// Copy of filledSlots, rebuilt by UpdateSelectableSlots. SelectSlot only checks whether it is
   /// empty.
   /// </summary>
   private List<DrinkSetupUi> selectableSlots = new List<DrinkSetupUi>();

   [SerializeField]
   private CollectableTrigger collectableTriggerPrefab;

   [SerializeField]
   private DrinkSetupUi[] drinkSlots;
   [SerializeField]
   private DrinkSetupUi[] bagSlots;
   [SerializeField]
   private DrinkSetupUi[] itemslots;

   [SerializeField]
   private Transform drinkSlotsParent;
   [SerializeField]
   private Transform bagSlotsParent;
   [SerializeField]
   private Transform itemsSlotsParent;

   [SerializeField, Space]
   private ToolDataBase toolDataBase;
   [SerializeField]
   private SpriteDataBase toolIconDataBase;
   [SerializeField]
   private ItemDraggerManager itemDragger;

   public bool BagAvailable => bagAvailable;
   private bool drinkSlotsAvailable = false;
   private bool bagAvailable = false;
   public List<DrinkSetupUi> OwnedDrinks => filledSlots;

   public Action<DrinkSetupUi> OnDrinkLoadChanged;
   public Action<DrinkSetupUi> OnNewDrinkSelected;
   public Action OnEmptyDrinkFailed;

   /// <summary>
   /// The highlighted non-bag slot in use, or null. It is set only by SelectDrink and cleared by
   /// the paths that empty a slot.
   /// </summary>
   private DrinkSetupUi selectedSlot;
   /// <summary>
   /// Tool in the selected slot at the moment the Inventory state was entered. It is compared on
   /// leaving to decide whether the selection events must be sent again.
   /// </summary>
   private ToolBase cachedToolWhenEnterBag;

   private GameStates lastGameState;

   /// <summary>
   /// Editor-time refresh of the three slot arrays from the children of their parents, so slot
   /// indices follow hierarchy order. A null parent leaves its array as serialized.
   /// </summary>
   void OnValidate()
   {
      if(drinkSlotsParent != null)
         drinkSlots = drinkSlotsParent.GetComponentsInChildren<DrinkSetupUi>();
      if(bagSlotsParent != null)
         bagSlots = bagSlotsParent.GetComponentsInChildren<DrinkSetupUi>();
      if(itemsSlotsParent != null)
         itemslots = itemsSlotsParent.GetComponentsInChildren<DrinkSetupUi>();
   }

   private void OnEnable()
   {
      DrinkSetupUi.OnCLicked += SelectDrink;
      itemDragger.OnDrinkChangedSlot += ItemDraggerManager_OnDrinkChangedSlot;
      itemDragger.OnItemDropped += DropItem;
   }

   private void OnDisable()
   {
      DrinkSetupUi.OnCLicked -= SelectDrink;
      itemDragger.OnDrinkChangedSlot -= ItemDraggerManager_OnDrinkChangedSlot;
      itemDragger.OnItemDropped -= DropItem;
   }

   /// <summary>
   /// Slots without a tool are emptied so their UI shows empty, then reloadable tools are refilled
   /// and menu visibility is applied. GameEventManager.instance must already exist when Start runs.
   /// </summary>
   private void Start()
   {
      foreach (var item in drinkSlots)
      {
         if(item.Tool == null)
         {
            item.Empty();
         }
      }
      foreach (var item in itemslots)
      {
         if(item.Tool == null)
         {
            item.Empty();
         }
      }

      LoadAllDrinkstoTheMax();
      UpdateDrinkMenuAvailable();
      GameEventManager.instance.OnStateChanged += OnstateChanged;
   }

   private void OnstateChanged(GameStates newState)
   {
      // True only on the transition out of Inventory, so the re-send below fires once per
      // visit.
      var leftFromRevivewSlot = lastGameState == GameStates.Inventory && newState != GameStates.Inventory;

      // Example: the player enters Inventory holding tool A in the selected slot and drags tool B
      // into that slot. On leaving, B differs from A, so the events are sent again and listeners
      // see B.
      if (newState == GameStates.Inventory && selectedSlot)
      {
         cachedToolWhenEnterBag = selectedSlot.Tool;
      }
      else if (leftFromRevivewSlot && selectedSlot != null && cachedToolWhenEnterBag != selectedSlot.Tool)
      {
         SendSelectionEvvents(selectedSlot);
      }

      lastGameState = newState;
   }

   /// <summary>
   /// After a drag, a drink moved into an empty slot takes that slot into filledSlots in place of
   /// the emptied one; if the selected slot was left empty, selection is cleared and listeners get
   /// null.
   /// </summary>
   private void ItemDraggerManager_OnDrinkChangedSlot(DrinkSetupUi targetSlot, DrinkSetupUi startSlot)
   {
      // If the start slot ended empty, its entry now points at the target slot. A swap between two
      // filled slots leaves both entries unchanged. When DropItem calls this, the slot has already
      // been removed, so IndexOf returns -1 and only the selection part runs.
      int moved = filledSlots.IndexOf(startSlot);
      if (moved >= 0 && startSlot.IsEmpty())
         filledSlots[moved] = targetSlot;

      if (selectedSlot == null)
         return;

      // A selected slot that still holds something keeps the selection.
      if (!selectedSlot.IsEmpty())
         return;

      foreach (var slot in drinkSlots)
      {
         slot.Highlight(false);
      }

      selectedSlot = null;
      OnDrinkLoadChanged?.Invoke(selectedSlot);
   }

   void UpdateDrinkMenuAvailable()
   {
      // Drink slots and item slots are shown together, both following drinkSlotsAvailable.
      drinkSlotsParent.gameObject.SetActive(drinkSlotsAvailable); 
      itemsSlotsParent.gameObject.SetActive(drinkSlotsAvailable); 
   }

   public void SetDrinkMenuAvailable(bool drinkSlotsAvail, bool bagAvail, bool layBackAvail)
   {
      drinkSlotsAvailable = drinkSlotsAvail;
      bagAvailable = bagAvail;
      UpdateDrinkMenuAvailable();
   }

   public bool GetDrinkSlotsAvailable()
   {
      return drinkSlotsAvailable;
   }

   public void UpdateStorageInput(CustomStructs.CustomInput input)
   {
      if(!drinkSlotsAvailable)
         return;

      int slot = input.SlotSelection;
      // SlotSelection 0 means no slot key was pressed. Other values are 1-based; for example, 3
      // selects drinkSlots[2].
      if (slot == 0)
         return;

      int selectSlot = input.SlotSelection - 1;
      SelectSlot(selectSlot);
   }

   void SelectSlot(int slotToSelect)
   {
      // Does nothing if no slot was ever filled. An index past the array or an empty slot is
      // ignored without a message.
      if (selectableSlots.Count == 0)
         return;

      if(drinkSlots.Length <= slotToSelect)
         return;

      if (!drinkSlots[slotToSelect].IsEmpty())
      {
         SelectDrink(drinkSlots[slotToSelect]);
         return;
      }
   }

   void UpdateSelectableSlots()
   {
      selectableSlots.Clear();
      selectableSlots.AddRange(filledSlots);
   }

   public bool IsSelectedLoaded()
   {
      if (selectedSlot != null)
      {
         return selectedSlot.CanBeUsed();
      }
      return false;
   }

   /// <summary>
   /// Only tools whose WhereToStore is INVENTORY are accepted. A null slot returns false; a slot
   /// that already holds a tool only gets its amount raised, without firing OnItemAdded or joining
   /// filledSlots.
   /// </summary>
   public bool AddNewDrink(ToolBase item, int ammount, DrinkSetupUi slot)
   {
      if(item.WhereToStore != WhereToStore.INVENTORY)
      {
         Debug.Log($"{item} not ment to be stored in Slot");
         return false;
      }

      if (slot != null)
      {
         if (slot.Tool == null)
         {
            slot.SetupSlotContent(item, false, false);
            filledSlots.Add(slot);
            UpdateSelectableSlots();
            slot.AddAmmount(ammount);
            OnItemAdded?.Invoke(this, item, slot);
         }
         else
         {
            slot.AddAmmount(ammount);
         }

         // Only the first add into a bag slot makes the bag available and announces it to
         // GameEventManager. Later adds skip this block.
         if (slot.IsBagSlot)
         {
            if (bagAvailable == false)
            {
               bagAvailable = true;
               UpdateDrinkMenuAvailable();
               GameEventManager.instance.BagIsNowAwailable();
            }
         }

         if (slot.IsBagSlot)
         {
            OnAddedItemToBag?.Invoke();
         }
         else
         {
            // A non-bag add turns the drink slots on. The visibility update at the end applies
            // this for both branches.
            if(!slot.IsBagSlot && !drinkSlotsAvailable)
            {
               drinkSlotsAvailable = true;
            }
         }

         // The first drink added while nothing is selected gets selected. SelectDrink can still
         // refuse it, for example outside the Gameplay state.
         if (slot.IsBagSlot == false && selectedSlot == null)
         {
            SelectDrink(slot);
         }
         UpdateDrinkMenuAvailable();
         return true;
      }
      Debug.Log("COULD NOT ADD ITEM");
      return false;
   }
   public UnityEngine.Events.UnityEvent OnAddedItemToBag;

   void DropItem(DrinkSetupUi drinkSetupUI, Vector3Int spawnPos)
   {
      // The collectable starts on the player's tile and moves to spawnPos over 0.5 s. It cannot be
      // collected until the move completes.
      var spawnerPos = MapManager.instance.GetPlayer().GetTilePos();
      var collectable = Instantiate(collectableTriggerPrefab, spawnerPos, Quaternion.identity);
      collectable.CanBeCollected(false);
      collectable.Init(drinkSetupUI.Tool);
      collectable.transform.DOMove(spawnPos, 0.5f).OnComplete(() => 
      {
         collectable.CanBeCollected(true);

      });
      // The slot is emptied only after Init has read its tool.
      drinkSetupUI.Empty();
      filledSlots.Remove(drinkSetupUI);
      UpdateSelectableSlots();
      // A dropped selected drink clears the selection, as a drag that empties it does.
      ItemDraggerManager_OnDrinkChangedSlot(null, drinkSetupUI);
   }

   public DrinkSetupUi GetFreeSlot(ToolBase drinkSetup)
   {
      if (drinkSetup == null)
      {
         Debug.LogError("NO DRINKSETUP, null ref");
         return null;
      }

      // Non-reloadable tools stack: a slot already holding the same UniqueID is returned first,
      // checking drink slots before bag slots. Otherwise the first empty drink slot is used, then
      // the first empty bag slot. Returns null when every slot is full.
      if (drinkSetup.IsReloadable == false)
      {
         foreach (var item in drinkSlots)
         {
            if (item.Tool != null && item.Tool.UniqueID == drinkSetup.UniqueID)
            {
               return item;
            }
         }
         foreach (var item in bagSlots)
         {
            if (item.Tool != null && item.Tool.UniqueID == drinkSetup.UniqueID)
            {
               return item;
            }
         }
      }

      foreach (var item in drinkSlots)
      {
         if(item.Tool == null)
            return item;
      }
      foreach (var item in bagSlots)
      {
         if (item.Tool == null)
            return item;
      }

      return null;
   }

   public int FreeSlots()
   {
      // Counts empty drink and bag slots only; item slots are not counted.
      var counter = 0;
      foreach (var item in drinkSlots)
      {
         if (item.Tool == null)
            counter++;
      }
      foreach (var item in bagSlots)
      {
         if (item.Tool == null)
            counter++;
      }

      return counter;
   }

   public void UpdateSlotsUi()
   {
      foreach (var item in drinkSlots)
      {
         item.UpdateLabels();
      }
      foreach (var drinkStorageSlot in bagSlots)
      {
         drinkStorageSlot.UpdateLabels();
      }
   }

   public void UpdateDrinkSelection()
   {
      if(!drinkSlotsAvailable)
         return;

      // Picks the first drink slot with a tool, but only when nothing is selected.
      if (selectedSlot == null && drinkSlots.Length != 0)
      {
         for (int i = 0; i < drinkSlots.Length; i++)
         {
            if(drinkSlots[i].Tool != null)
            {
               SelectDrink(drinkSlots[i]);
               return;
            }
         }
      }
   }

   public void LoadAllDrinkstoTheMax()
   {
      foreach (var item in drinkSlots)
      {
         // Only non-empty reloadable tools are refilled. Each refill is reported through
         // OnDrinkLoadChanged with that slot.
         if (!item.IsEmpty() && item.Tool.IsReloadable)
         {
            item.LoadToMax();
            OnDrinkLoadChanged?.Invoke(item);
         }
      }
   }

   /// <summary>
   /// Selection changes only in the Gameplay state; slots with no tool, empty slots and bag slots are
   /// refused. Highlight is exclusive across drink and item slots.
   /// </summary>
   public void SelectDrink(DrinkSetupUi drinkSlot)
   {
      if (StateManager.instance.CurrentState != GameStates.Gameplay)
         return;

      if (drinkSlot.Tool == null)
      {
         // no slot, no change. 
         Debug.Log("NO DRINKSELECTED");
         return;
      }
      else if(drinkSlot.IsEmpty())
      {
         Debug.LogError("Cannot select slot because it's empty!");
         return;
      }
      else if (drinkSlot.IsBagSlot)
      {
         return;
      }

      // Exactly one slot across drink and item slots stays highlighted, because every other slot
      // is switched off here.
      foreach (var slot in drinkSlots)
      {
         if(slot == drinkSlot)
            slot.Highlight(true);
         else
            slot.Highlight(false);
      }
      foreach (var slot in itemslots)
      {
         if (slot == drinkSlot)
            slot.Highlight(true);
         else
            slot.Highlight(false);
      }

      selectedSlot = drinkSlot;
      SendSelectionEvvents(selectedSlot);
   }

   void SendSelectionEvvents(DrinkSetupUi _selectedSlot)
   {
      // OnDrinkLoadChanged goes out before OnNewDrinkSelected, and GameEventManager is notified
      // last.
      OnDrinkLoadChanged?.Invoke(_selectedSlot);
      OnNewDrinkSelected?.Invoke(_selectedSlot);
      GameEventManager.instance.NewDrinkSelected();
   }

   public DrinkSetupUi GetSelectedDrink()
   {
      return selectedSlot;
   }

   public static System.Action<DrinkStorage, ToolBase, DrinkSetupUi> OnItemAdded;

   /// <summary>
   /// Takes one step from the selected slot. Assumes a selection exists. A non-reloadable tool that
   /// reaches 0 or less is cleared and selection falls back to the first remaining filled slot, or
   /// null is sent when that slot cannot be selected or none is left.
   /// </summary>
   public void RemoveStepFromSelected()
   {
      // selectedSlot must not be null here.
      selectedSlot.RemmoveFullStep();
      if(selectedSlot.Tool.IsReloadable == false && selectedSlot.CurrAmmount <= 0)
      {
         selectedSlot.Empty();
         filledSlots.Remove(selectedSlot);
         UpdateSelectableSlots();
         selectedSlot.Highlight(false);
         selectedSlot = null;

         // filledSlots can also hold bag slots, which SelectDrink refuses; the null check after
         // the call covers that case.
         if (filledSlots.Count != 0)
         {
            SelectDrink(filledSlots[0]);
         }
         if (selectedSlot == null)
            OnDrinkLoadChanged?.Invoke(null);
      }
      else
      {
         OnDrinkLoadChanged?.Invoke(selectedSlot);
      }
   }

   public DrinkSetupUi[] GetDrinkSlots()
   {
      return drinkSlots;
   }

   public object CapturePersistantState()
   {
      // Only non-empty slots are written, packed together, so slot positions are lost. For
      // example, drinks in slots 1 and 3 are restored into slots 0 and 1.
      List<DrinkSetupUi> drinks = new List<DrinkSetupUi>();
      foreach (var item in drinkSlots)
      {
         if(item.IsEmpty() == false)
         {
            drinks.Add(item);
         }
      }

      // This local list shadows the field; this.bagSlots below refers to the field.
      List<DrinkSetupUi> bagSlots = new List<DrinkSetupUi>();
      foreach (var item in this.bagSlots)
      {
         if (item.IsEmpty() == false)
         {
            bagSlots.Add(item);
         }
      }

      SavedSlot[] savedSlots = new SavedSlot[drinks.Count];
      for (int i = 0; i < savedSlots.Length; i++)
      {
         savedSlots[i] = new SavedSlot(drinks[i].Tool.UniqueID, drinks[i].CurrAmmount);
      }

      SavedSlot[] toolsInBag = new SavedSlot[bagSlots.Count];
      for (int i = 0; i < toolsInBag.Length; i++)
      {
         toolsInBag[i] = new SavedSlot(bagSlots[i].Tool.UniqueID, bagSlots[i].CurrAmmount);
      }

      return new StorageSaveData(savedSlots, toolsInBag, drinkSlotsAvailable, bagAvailable);
   }

   public void RestorePersistentState(object state)
   {
      if (state == null)
         return;
      // state must be the StorageSaveData returned by CapturePersistantState.
      var data = (StorageSaveData)state;

      ToolConvertHelper converter = new ToolConvertHelper();
      FillSlots(data.saveAbleDrinks, converter, drinkSlots);
      FillSlots(data.savedToolsInBag, converter, bagSlots);

      // Only drink slots are re-listed in filledSlots and selectableSlots. Bag slots are filled
      // but not listed.
      foreach (var item in drinkSlots)
      {
         if(!item.IsEmpty())
         {
            selectableSlots.Add(item);
            filledSlots.Add(item);
         }
      }

      drinkSlotsAvailable = data.drinkSlotsAvailable;
      bagAvailable = data.bagAvailable;
      UpdateDrinkMenuAvailable();

      // Whether drinkSlots[0] is really selected depends on SelectDrink's checks, including the
      // current state.
      SelectDrink(drinkSlots[0]);
   }

   void FillSlots(SavedSlot[] savedSlots, ToolConvertHelper converter, DrinkSetupUi[] slotsToFill)
   {
      for (int i = 0; i < savedSlots.Length; i++)
      {
         // An ID that does not resolve is logged and its slot is left untouched. Later entries
         // keep their own index, so a gap can remain.
         var tool = converter.ConvertSaveAble(savedSlots[i].toolID, toolDataBase, toolIconDataBase);
         var ammount = savedSlots[i].ammount;
         if (tool != null)
         {
            slotsToFill[i].SetupSlotContent(tool, false, true);
            slotsToFill[i].SetAmmount(ammount);
         }
         else
         {
            Debug.LogError("COULD NOT ADD DRINK");
         }
      }
   }
}
/// <summary>
/// One saved slot: the tool's UniqueID and its current amount.
/// </summary>
[System.Serializable]
public struct SavedSlot
{
   public string toolID;
   public int ammount;

   public SavedSlot(string toolID, int ammount)
   {
      this.toolID = toolID;
      this.ammount = ammount;
   }
}
/// <summary>
/// Snapshot returned by CapturePersistantState and cast back in RestorePersistentState.
/// </summary>
[System.Serializable]
public class StorageSaveData
{
   public SavedSlot[] saveAbleDrinks;
   public SavedSlot[] savedToolsInBag;
   public bool drinkSlotsAvailable;
   public bool bagAvailable;

   public StorageSaveData(SavedSlot[] drinks, SavedSlot[] bagSlots, bool dSlotsAv, bool bagAvail)
   {
      drinkSlotsAvailable = dSlotsAv;
      bagAvailable = bagAvail;
      saveAbleDrinks = drinks;
      savedToolsInBag = bagSlots;
   }
}

/// <summary>
/// Turns a saved tool ID back into a tool through ToolDataBase. A null ID is logged and returns
/// null, which FillSlots treats as a failure.
/// </summary>
public class ToolConvertHelper
{
   public ToolBase ConvertSaveAble(string toolID, ToolDataBase toolDataBase, SpriteDataBase spriteDataBase)
   {
      if (toolID == null)
      {
         Debug.LogError("saveAbleDrinkSetup is null");
         return null;
      }

      return toolDataBase.GetToolViaiD(toolID);
   }
}
