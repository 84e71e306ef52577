/*
 * Inventory UI slot holding one tool and a count, shown as an icon tinted visible or transparent
 * plus a count label. Pointer and drag callbacks from the UI event system are forwarded as events
 * carrying the slot, so a controller can move items between slots. Filling or adding plays a
 * punch-scale animation on the icon.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ToolSlot : MonoBehaviour, IPointerEnterHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IDropHandler, IPointerExitHandler
{
    [SerializeField] TextMeshProUGUI ammountLabel;
    ToolBase tool;
    [SerializeField] Image icon;
    int ammount = 1;

    Color filledColor = Color.white;
    Color emptyColor = new Color(0, 0, 0, 0);

    public event System.Action<ToolSlot> OnBeginDragItem;
    public event System.Action<ToolSlot> OnEndDragItem;
    public event System.Action<ToolSlot> OnDragItem;
    public event System.Action<ToolSlot> OnDroppedItem;
    public event System.Action<ToolSlot> OnExitEffect;
    public event System.Action<ToolSlot> OnOverEffect;

    public ToolBase Tool { get => tool; }
    public int Ammount { get => ammount; }

    void Start()
    {
        if (Tool == null)
        {
            Empty();
        }
    }

    public void FillIn(ToolBase tool)
    {
        this.tool = tool;
        icon.color = filledColor;
        // Filling resets the count to 1, whatever the earlier amount.
        ammount = 1;
        Feedback();
        UpdateLabel();
    }

    public void Empty()
    {
        tool = null;
        icon.color = emptyColor;
        ammountLabel.text = "";
        ammount = 0;
    }

    public void SetAmmount(int input)
    {
        ammount = input;
        UpdateLabel();
    }

    public void AddAmmount(int input)
    {
        ammount += input;
        Feedback();
        UpdateLabel();
    }

    public void RemoveAmmount(int input)
    {
        // For example, a count of 2 with 3 removed gives -1, so the slot empties, the count
        // becomes 0 and the label clears.
        ammount -= input;

        if (ammount <= 0)
        {
            Debug.Log("ammount:" + ammount);
            Empty();
        }

        UpdateLabel();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        OnBeginDragItem.Invoke(this);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        OnEndDragItem.Invoke(this);
    }

    public void OnDrag(PointerEventData eventData)
    {
        OnDragItem.Invoke(this);
    }

    public void OnDrop(PointerEventData eventData)
    {
        Debug.Log(this + "item dropped");
        OnDroppedItem.Invoke(this);
    }

    /// <summary>
    /// Only an empty slot accepts an item; the passed slot is not inspected.
    /// </summary>
    public bool CanRecieveItem(ToolSlot item)
    {
        if (Tool == null)
        {
            return true;
        }
        return false;
    }
    void Feedback()
    {
        // Punches the icon by a full unit of scale for half a second, with 10 vibrations and
        // elasticity 1.
        icon.transform.DOPunchScale(Vector3.one, .5f, 10, 1);
    }
    void UpdateLabel()
    {
        // A zero or negative count shows an empty label rather than a number.
        if (ammount <= 0)
        {
            ammountLabel.text = "";
            return;
        }

        ammountLabel.text = ammount.ToString();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnExitEffect?.Invoke(this);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnOverEffect?.Invoke(this);
    }
}
