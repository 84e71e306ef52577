/*
 * Maps each device to a TextMesh Pro sprite asset. Callers can check whether a sprite name exists
 * for a device, or get that device's asset name. Both lookups scan inputIconsAssets in order and
 * use the first entry for the device.
 */
using System;
using TMPro;
using UnityEngine;

[CreateAssetMenu(fileName = "InputIconLib", menuName = "InputIcons")]
public class InputIconLib : ScriptableObject
{
    [Serializable]
    struct InputIconAsset
    {
        public SupportedDevices Device;
        public TMP_SpriteAsset spriteAsset;
    }
    [SerializeField]
    InputIconAsset[] inputIconsAssets;

    [SerializeField]
    private TMP_SpriteAsset spriteAsset;


    /// <summary>
    /// Checks if a specific InputIcon.spriteName is defined in the InputIconLib and for the given device
    /// </summary>
    public bool ContainsSpriteCharacterName(SupportedDevices device, string characterName)
    {
        // Only the first entry matching the device is checked, so a later duplicate is never
        // consulted; a device with no entry gives false.
        foreach (InputIconAsset item in inputIconsAssets)
        {
            if(item.Device == device)
            {
                int index = item.spriteAsset.GetSpriteIndexFromName(characterName);
                if(index < 0)
                    Debug.Log($"{characterName} not defined in {item.spriteAsset.name}");
                if (index < 0)
                    return false;
                else
                    return true;
            }
        }
        return false;
    }

    public string GetSpriteAssetName(SupportedDevices device)
    {

        foreach (InputIconAsset item in inputIconsAssets)
        {
            if (item.Device == device)
            {
                return item.spriteAsset.name;
            }
        }

        // When no entry matches, an error is logged and the first configured asset's name is
        // returned instead.
        Debug.LogError("no spriteAsset for" + device.ToString());
        return inputIconsAssets[0].spriteAsset.name;
    }

}
