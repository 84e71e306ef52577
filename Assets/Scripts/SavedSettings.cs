using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Settings assets kept in the project.
/// </summary>
public static class SavedSettings
{
    /// <summary>
    /// The keys bound to named player actions, e.g. "Up" to W. KeybindingLabel writes them into
    /// texts through InputBindingStringHelper ("[Up]" becomes "W").
    /// </summary>
    [CreateAssetMenu(fileName = "PlayerKeyBindings", menuName = "Settings/PlayerKeyBindings")]
    public class PlayerKeyBindings : ScriptableObject
    {
        [Serializable]
        public struct KeyBinding
        {
            public string name;
            public Key keyA;
        }

        [SerializeField]
        private KeyBinding[] keyBindings;

        /// <summary>
        /// Keyed by binding name; with a name listed twice the later entry wins.
        /// </summary>
        public Dictionary<string, KeyBinding> Keys
        {
            get
            {
                Dictionary<string, KeyBinding> keys = new Dictionary<string, KeyBinding>();
                foreach (KeyBinding binding in keyBindings)
                {
                    keys[binding.name] = binding;
                }
                return keys;
            }
        }
    }
}
