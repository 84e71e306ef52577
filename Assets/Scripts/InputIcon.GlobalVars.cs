using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.SmartFormat.Extensions;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

public partial class InputIcon
{
    /// <summary>
    /// Writes the sprite tags of each configured action, for the devices of the new scheme, into
    /// its global loca variable (group connectedToGlobalLocaVar, variable locaVarPath), so texts
    /// that use the variable show the matching button icons.
    /// </summary>
    private void UpdateGlobalVars(InputScheme inputScheme)
    {
        SupportedDevices device = ConvertToSupported(inputScheme);
        string controlScheme = ConvertToControllSheme(inputScheme);
        string spriteAsset = inputLib.GetSpriteAssetName(device);

        var source = LocalizationSettings.StringDatabase.SmartFormatter.GetSourceExtension<PersistentVariablesSource>();

        foreach (GlobalLocaStringConfig config in actionMappedToLocaVar)
        {
            var group = source[config.connectedToGlobalLocaVar];
            var variable = group[config.locaVarPath] as StringVariable;
            variable.Value = GetSpriteFontTag(controlScheme, device, spriteAsset, config.inputAction);
        }
    }
}
