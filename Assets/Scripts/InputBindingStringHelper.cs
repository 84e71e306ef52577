using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class InputBindingStringHelper : MonoBehaviour
{
    public static string ReplaceInputStringsWithKeyBinding(string inputString, Dictionary<string, SavedSettings.PlayerKeyBindings.KeyBinding> keyBindings)
    {
        // Only bracketed word characters match, so "[Up]" matches but "[Move Up]" is left as
        // typed.
        return Regex.Replace(inputString, @"\[(\w+)\]", match =>
        {
            string key = match.Groups[1].Value;

            // Check if the key exists in the dictionary
            if (keyBindings.TryGetValue(key, out SavedSettings.PlayerKeyBindings.KeyBinding value))
            {
                // Replace the matched string with the value from the dictionary
                return value.keyA.ToString();
            }

            // If the key doesn't exist, return the original match
            return match.Value;
        });
    }
}
