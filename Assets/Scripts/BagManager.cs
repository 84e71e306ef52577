/*
 * Shows the bag UI only in the Inventory game state, and saves and restores its drink slots.
 * Capture writes only the non-empty slots, in slot order. Restore fills the slots from that array
 * by index and empties the rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class BagManager : MonoBehaviour, ISave
{
    [SerializeField] private CanvasGroup bagCanvasGRP;
    [SerializeField] private DrinkSetupUi[] bagSlots;

    [SerializeField] private SpriteDataBase spriteDataBase;
    [SerializeField] private ToolDataBase toolDataBase;

    private void Start()
    {
        GameEventManager.instance.OnStateChanged += ChangedState;
        // The bag starts hidden whatever the current state is, until a state change arrives.
        EnableBag(false);
        InitializeSlotAppeareance();
    }

    private void OnDisable()
    {
        GameEventManager.instance.OnStateChanged -= ChangedState;
    }

    private void InitializeSlotAppeareance()
    {
        foreach(DrinkSetupUi s in bagSlots)
        {
            if(s.IsEmpty())
                s.Empty();
            s.Highlight(false);
        }
    }

    private void ChangedState(GameStates newState)
    {
        if (newState == GameStates.Inventory)
        {
            EnableBag(true);
            return;
        }
        EnableBag(false);
    }
    private void EnableBag(bool _input)
    {
        if (_input)
        {
            bagCanvasGRP.alpha = 1;
        }
        else
        {
            bagCanvasGRP.alpha = 0;
        }
        // Interactable and raycast blocking follow the same flag as alpha, so the invisible bag
        // also takes no clicks.
        bagCanvasGRP.interactable = _input;
        bagCanvasGRP.blocksRaycasts = _input;
    }

    public void RestorePersistentState(object state)
    {
        // A null state leaves every slot as it is.
        if (state == null) return;

        StorageSaveData saveData = (StorageSaveData)state;

        ToolConvertHelper convertHelper = new ToolConvertHelper();

        // Because capture skips empty slots, items come back packed to the front: slots [A, empty,
        // B] save as [A, B] and restore as A in slot 0 and B in slot 1, with slot 2 emptied.
        for (int i = 0; i < bagSlots.Length; i++)
        {

            // Slots beyond the saved list are emptied.
            if (i >= saveData.saveAbleDrinks.Length)
            {
                bagSlots[i].Empty();
                continue;
            }

            string uniqueID = saveData.saveAbleDrinks[i].toolID;
            // The saved ID is turned back into tool data through the tool and sprite databases.
            ToolBase toolData = convertHelper.ConvertSaveAble(uniqueID, toolDataBase, spriteDataBase);

            // Zuweisung der Daten
            bagSlots[i].SetupSlotContent(toolData, false, true);
            bagSlots[i].SetAmmount(saveData.saveAbleDrinks[i].ammount);
        }
    }

    public object CapturePersistantState()
    {
        List<SavedSlot> savedList = new List<SavedSlot>();

        for (int i = 0; i < bagSlots.Length; i++)
        {
            if(!bagSlots[i].IsEmpty())
            {
                savedList.Add(new SavedSlot(bagSlots[i].Tool.UniqueID, bagSlots[i].CurrAmmount));
            }
        }

        return new StorageSaveData(savedList.ToArray(), null, true, true);
    }
}
