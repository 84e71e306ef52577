/*
 * Turns the bindings of an input action into TextMeshPro sprite tags for the active control
 * scheme, and works out which device family is in use. Binding paths that match the scheme lose
 * their device prefix to become sprite names. Each name is looked up in the icon library and the
 * results are joined into one string. Enabling hooks UpdateGlobalVars to scheme changes, and
 * disabling unhooks it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Settings;

public partial class InputIcon : MonoBehaviour
{
    [SerializeField] GlobalLocaStringConfig[] actionMappedToLocaVar;
    [SerializeField] InputIconLib inputLib;
    [SerializeField] PlayerInput playerInput;
    [SerializeField] InputUpdate inputUpdate;

    /// <summary>
    /// Editor-time fallback that fills playerInput from the same GameObject when it is left
    /// unassigned.
    /// </summary>
    private void OnValidate()
    {
        if (playerInput == null)
            playerInput = GetComponent<PlayerInput>();
    }
    private void OnDisable()
    {
        inputUpdate.OnInputSchemeChanged -= UpdateGlobalVars;
    }

    private void OnEnable()
    {
        inputUpdate.OnInputSchemeChanged += UpdateGlobalVars;
    }

    private void Start()
    {
    }

    /// <summary>
    /// Each matching binding adds one piece of text. For example, "&lt;Keyboard&gt;/space" becomes
    /// a sprite tag named space in the given sprite asset. A name missing from the library is
    /// written as red plain text instead, so the gap stays visible. An action with no matching
    /// bindings yields an empty string.
    /// </summary>
    private string GetSpriteFontTag(string currentScheme, SupportedDevices currentDevice, string spAsset, InputActionReference actionRef)
    {
        string spriteTags = "";

        foreach (var binding in GetPathsOfAction(currentScheme, actionRef))
        {
            string spriteName = PathToSpirteCharacterName(binding);

            if (inputLib.ContainsSpriteCharacterName(currentDevice, spriteName))
            {
                spriteTags += "<sprite=\"" + spAsset + "\" name=\"" + spriteName + "\">";
            }
            else
            {
                spriteTags += " <color=red> " + spriteName + " </color> ";
            }
        }

        return spriteTags;
    }

    /// <summary>
    /// Composite parents are skipped because they carry no control path. Their part bindings still
    /// come through when their groups include the scheme.
    /// </summary>
    private IEnumerable<string> GetPathsOfAction(string currentScheme, InputAction inputAction)
    {
        for (var i = 0; i < inputAction.bindings.Count; ++i)
        {
            var binding = inputAction.bindings[i];
            var schemeMatches = InputBinding.MaskByGroup(currentScheme).Matches(binding);
            if (!binding.isComposite && schemeMatches)
                yield return binding.path;
        }
    }

    /// <summary>
    /// For example, "&lt;VirtualMouse&gt;/leftButton" becomes "virtualMouse_leftButton". Paths from
    /// other devices pass through unchanged.
    /// </summary>
    private string PathToSpirteCharacterName(string path)
    {
        path = path.Replace("<Keyboard>/", string.Empty);
        path = path.Replace("<Gamepad>/", string.Empty);
        path = path.Replace("<Mouse>/", string.Empty);
        path = path.Replace("<VirtualMouse>/", "virtualMouse_");
        return path;
    }

    /// <summary>
    /// Any scheme other than the two keyboard-based ones falls through to the gamepad value, here
    /// and in ConvertToControllSheme.
    /// </summary>
    private SupportedDevices ConvertToSupported(InputScheme inputScheme)
    {
        if (inputScheme == InputScheme.MouseAndKeyboard)
            return SupportedDevices.mouse;

        else if (inputScheme == InputScheme.KeyboardOnly)
            return SupportedDevices.keyboard;

        else return SupportedDevices.xboxGamepad;
    }
    private string ConvertToControllSheme(InputScheme inputScheme)
    {
        if (inputScheme == InputScheme.MouseAndKeyboard)
            return "Mouse";

        else if (inputScheme == InputScheme.KeyboardOnly)
            return "Keyboard";

        else return "Gamepad";
    }
    /// <summary>
    /// Returns on the first paired device whose display name contains a known substring. The checks
    /// are case-sensitive and run in the order shown. When nothing matches or no device is paired,
    /// it defaults to the Xbox gamepad.
    /// </summary>
    private SupportedDevices GetInputDevice()
    {
        foreach (var device in playerInput.devices)
        {
            if (device.displayName.Contains("Xbox"))
            {
                return SupportedDevices.xboxGamepad;
            }
            else if (device.displayName.Contains("PlayStation"))
            {
                return SupportedDevices.playstationGamepad;
            }
            else if (device.displayName.Contains("GamePad"))
            {
                return SupportedDevices.gamepad;
            }
            else if (device.displayName.Contains("Keyboard"))
            {
                return SupportedDevices.keyboard;
            }
            else if (device.displayName.Contains("Mouse"))
            {
                return SupportedDevices.mouse;
            }
        }

        return SupportedDevices.xboxGamepad; // Wenn kein Gerät erkannt wird
    }
}
