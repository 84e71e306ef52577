using UnityEngine;

// Global like ToolBase, which uses it without a using.
    /// <summary>
    /// Prepares a tool before use; implementations must invoke finished exactly once.
    /// </summary>
    public abstract class  EquipStrategy:ScriptableObject
    {
        public abstract void StartEquiping(IToolUser user, System.Action<bool> finished);
    }
