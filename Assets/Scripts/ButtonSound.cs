using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A helper script that observes a ui button
/// and fires events when it thinks it has sensed input
/// </summary>
public class ButtonSound : MonoBehaviour, IPointerEnterHandler, ISubmitHandler, ISelectHandler, IPointerClickHandler
{
    /// <summary>
    /// Filled in by OnValidate when left empty; submit and select read it without a null check.
    /// </summary>
    [SerializeField]
    private Selectable button;
    [SerializeField]
    private AudioEnums hoverSound = AudioEnums.ButtonHover;
    [SerializeField]
    private AudioEnums clickSound = AudioEnums.ButtonClick;
    /// <summary>
    ///  Returns AudioEnums that has been observed
    /// </summary>
    public static Action<AudioEnums> OnButtonEvent;

    /// <summary>
    /// Automaticly assigns missing references on the same gameobject
    /// </summary>
    private void OnValidate()
    {
        if (button == null) button = GetComponent<Selectable>();
    }


    // Submit means hitting the Submit button (e.g. using keyboard shorcuts, gamecontroller buttons).
    public void OnSubmit(BaseEventData eventData)
    {

        // A disabled button still receives submit events, so no click sound plays unless it is
        // interactable.
        if (button.IsInteractable() == false) return;

        OnButtonEvent?.Invoke(clickSound);
    }
    // Move to any standard object like buttons etc.
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Pointer hover plays regardless of interactable state, unlike submit and select.
        OnButtonEvent?.Invoke(hoverSound);
    }


    // When object goes from not-highlighted to highlighted. This can be from moving mouse over to it or highlighting it in other way e.g. with keyboard/contoller buttons.
    public void OnSelect(BaseEventData eventData)
    {
        // Select fires for keyboard and controller focus as well as mouse, so a disabled button
        // stays silent here.
        if (button.interactable == false) return;

        OnButtonEvent?.Invoke(hoverSound);
    }
    // Click done on the object with any type of input.
    public void OnPointerClick(PointerEventData eventData)
    {
        // Pointer clicks are not filtered by interactable, so disabled buttons still click.
        OnButtonEvent?.Invoke(clickSound);
    }

}
