/*
 * Raises the static OnClick event whenever this UI element is clicked, if anyone is listening.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ToolsOverviewToggle : MonoBehaviour, IPointerClickHandler
{
    public static System.Action OnClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClick?.Invoke();
    }
}
