/*
 * Base asset for what happens when a tool is collected; subclasses return whether collection
 * succeeded.
 */
using UnityEngine;

public abstract class CollectStrategy : ScriptableObject
{
    [SerializeField] CollectTypes collectType;

    public CollectTypes CollectType { get => collectType; }

    public abstract bool Collect(ToolBase tool, GameObject collector);
}
