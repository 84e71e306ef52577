/*
 * Sets a TextMesh Pro label to bindingName, with each bracketed binding name replaced by that
 * binding's keyA, both on editor validation and at Awake.
 */
using TMPro;
using UnityEngine;

public class KeybindingLabel : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI label;
    [SerializeField]
    private SavedSettings.PlayerKeyBindings bindingReference;

    [SerializeField]
    private string bindingName = "[Up]";

    private void OnValidate()
    {
        SetText();
    }

    private void Awake()
    {
        SetText();
    }

    void SetText()
    {
        label.text = InputBindingStringHelper.ReplaceInputStringsWithKeyBinding(bindingName, bindingReference.Keys);
    }
}
