using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drags tools between drink, bag and item slots while the bag is open. Released on another slot,
/// the two slots swap their contents; released outside every slot, the tool is dropped into the
/// world next to the player. DrinkStorage listens to both results.
/// </summary>
public class ItemDraggerManager : MonoBehaviour
{
    /// <summary>
    /// Icon that follows the pointer during a drag; hidden otherwise.
    /// </summary>
    [SerializeField] private Image dragIcon;
    /// <summary>
    /// How far around the player (per axis) a dropped tool may land.
    /// </summary>
    [SerializeField] private Vector3Int dropRadius = new Vector3Int(1, 0, 1);

    /// <summary>
    /// (target slot, start slot) after two slots swapped their contents.
    /// </summary>
    public Action<DrinkSetupUi, DrinkSetupUi> OnDrinkChangedSlot;
    /// <summary>
    /// (dragged slot, tile to drop on); the listener takes the tool out of the slot.
    /// </summary>
    public Action<DrinkSetupUi, Vector3Int> OnItemDropped;

    private DrinkSetupUi startSlot;
    private DrinkSetupUi targetSlot;

    private void OnEnable()
    {
        DrinkSetupUi.OnBeginDragSlot += BeginDrag;
        DrinkSetupUi.OnDragSlot += Drag;
        DrinkSetupUi.OnDropOnSlot += DropOnSlot;
        DrinkSetupUi.OnEndDragSlot += EndDrag;
    }

    private void OnDisable()
    {
        DrinkSetupUi.OnBeginDragSlot -= BeginDrag;
        DrinkSetupUi.OnDragSlot -= Drag;
        DrinkSetupUi.OnDropOnSlot -= DropOnSlot;
        DrinkSetupUi.OnEndDragSlot -= EndDrag;
    }

    private void Start()
    {
        dragIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only a slot holding a tool can be dragged, and only while the bag (Inventory) is open.
    /// </summary>
    void BeginDrag(DrinkSetupUi slot)
    {
        if (StateManager.instance.CurrentState != GameStates.Inventory)
            return;
        if (slot.IsEmpty())
            return;

        startSlot = slot;
        targetSlot = null;

        dragIcon.sprite = slot.Tool.SpriteAsset.UiSprite;
        dragIcon.gameObject.SetActive(true);
    }

    void Drag(DrinkSetupUi slot, Vector2 screenPos)
    {
        if (startSlot == null)
            return;

        dragIcon.transform.position = screenPos;
    }

    void DropOnSlot(DrinkSetupUi slot)
    {
        if (startSlot == null)
            return;

        targetSlot = slot;
    }

    void EndDrag(DrinkSetupUi slot)
    {
        if (startSlot == null)
            return;

        dragIcon.gameObject.SetActive(false);

        if (targetSlot == null)
        {
            DropIntoWorld(startSlot);
        }
        else if (targetSlot != startSlot)
        {
            SwapContent(startSlot, targetSlot);
            OnDrinkChangedSlot?.Invoke(targetSlot, startSlot);
        }

        startSlot = null;
        targetSlot = null;
    }

    /// <summary>
    /// Moves tool and amount from one slot to the other; an empty target leaves the start slot
    /// empty.
    /// </summary>
    void SwapContent(DrinkSetupUi from, DrinkSetupUi to)
    {
        ToolBase fromTool = from.Tool;
        int fromAmmount = from.CurrAmmount;
        ToolBase toTool = to.Tool;
        int toAmmount = to.CurrAmmount;

        if (toTool != null)
        {
            from.SetupSlotContent(toTool, true, false);
            from.SetAmmount(toAmmount);
        }
        else
        {
            from.Empty();
        }

        to.SetupSlotContent(fromTool, true, false);
        to.SetAmmount(fromAmmount);
    }

    /// <summary>
    /// The tool lands on a free tile around the player; with none free the drag is cancelled.
    /// </summary>
    void DropIntoWorld(DrinkSetupUi slot)
    {
        Vector3Int dropPos = MapManager.instance.GetRandomFreePosAroundPlayer(dropRadius);
        if (dropPos == Vector3Int.zero)
            return;

        OnItemDropped?.Invoke(slot, dropPos);
    }
}
