using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One drink slot in the UI (drink bar, bag or item row): holds a tool and how many uses are left.
/// Clicks, hovers and drags are sent out through static events, so DrinkStorage, ItemHoverPopup and
/// the ItemDraggerManager hear every slot in the scene without registering each one.
/// </summary>
public class DrinkSetupUi : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler,
    IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
{
    public static Action<DrinkSetupUi> OnCLicked;
    public static Action<DrinkSetupUi> OnMouseEnter;
    public static Action<DrinkSetupUi> OnMouseExit;

    public static Action<DrinkSetupUi> OnBeginDragSlot;
    public static Action<DrinkSetupUi, Vector2> OnDragSlot;
    public static Action<DrinkSetupUi> OnDropOnSlot;
    public static Action<DrinkSetupUi> OnEndDragSlot;

    [SerializeField] private Image icon;
    [SerializeField] private TextMeshProUGUI ammountLabel;
    /// <summary>
    /// Frame shown while this slot is the selected one.
    /// </summary>
    [SerializeField] private GameObject highlight;
    /// <summary>
    /// Slots under the bag take tools that do not fit into the drink bar; they cannot be selected.
    /// </summary>
    [SerializeField] private bool isBagSlot;
    /// <summary>
    /// Lights the clicked slot; a slot is registered there while it holds a tool. Bag slots have none.
    /// </summary>
    [SerializeField] private ToolSelector toolSelector;

    private ToolBase tool;
    private int currAmmount;

    private Color filledColor = Color.white;
    private Color emptyColor = new Color(0, 0, 0, 0);

    public ToolBase Tool { get => tool; }
    public int CurrAmmount { get => currAmmount; }
    public bool IsBagSlot { get => isBagSlot; }

    /// <summary>
    /// Puts a tool into the slot. The amount starts at 0 (the caller adds or sets it), or at the
    /// tool's MaxAmmount with loadToMax. With feedback the icon punches.
    /// </summary>
    public void SetupSlotContent(ToolBase _tool, bool feedback, bool loadToMax)
    {
        tool = _tool;
        currAmmount = loadToMax ? tool.MaxAmmount : 0;

        icon.sprite = tool.SpriteAsset.UiSprite;
        icon.color = filledColor;
        if (toolSelector)
        {
            toolSelector.RegisterTool(this);
        }

        if (feedback)
        {
            Glow();
        }
        UpdateLabels();
    }

    /// <summary>
    /// Takes the tool out; the highlight is left as it is.
    /// </summary>
    public void Empty()
    {
        if (toolSelector && tool != null)
        {
            toolSelector.UnregisterTool(this);
        }
        tool = null;
        currAmmount = 0;
        icon.sprite = null;
        icon.color = emptyColor;
        UpdateLabels();
    }

    /// <summary>
    /// True while no tool is in the slot; a tool with no uses left still fills it.
    /// </summary>
    public bool IsEmpty()
    {
        return tool == null;
    }

    public bool CanBeUsed()
    {
        return tool != null && currAmmount > 0;
    }

    public void AddAmmount(int ammount)
    {
        currAmmount += ammount;
        UpdateLabels();
    }

    public void SetAmmount(int ammount)
    {
        currAmmount = ammount;
        UpdateLabels();
    }

    public void LoadToMax()
    {
        currAmmount = tool.MaxAmmount;
        UpdateLabels();
    }

    /// <summary>
    /// One use of the tool.
    /// </summary>
    public void RemmoveFullStep()
    {
        currAmmount--;
        UpdateLabels();
    }

    /// <summary>
    /// The label shows the uses left; an empty slot shows nothing. A tool with no use left is
    /// greyed until it is loaded again.
    /// </summary>
    public void UpdateLabels()
    {
        if (tool == null)
        {
            ammountLabel.text = "";
            return;
        }
        ammountLabel.text = currAmmount.ToString();
        icon.color = currAmmount > 0 ? filledColor : Color.grey;
    }

    public void Highlight(bool _input)
    {
        highlight.SetActive(_input);
    }

    /// <summary>
    /// Feedback when a tool lands in this slot.
    /// </summary>
    public void Glow()
    {
        icon.transform.DOPunchScale(Vector3.one * 0.5f, .5f, 10, 1);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnCLicked?.Invoke(this);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnMouseEnter?.Invoke(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnMouseExit?.Invoke(this);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        OnBeginDragSlot?.Invoke(this);
    }

    /// <summary>
    /// Passes the pointer's screen position on, so the dragged icon follows it.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        OnDragSlot?.Invoke(this, eventData.position);
    }

    /// <summary>
    /// Sent to the slot under the pointer when a drag ends, before OnEndDrag of the dragged slot.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        OnDropOnSlot?.Invoke(this);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        OnEndDragSlot?.Invoke(this);
    }
}
