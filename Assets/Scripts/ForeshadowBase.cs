/*
 * Base type that lets callers set a foreshadow state without knowing how a subclass shows it.
 */
using UnityEngine;

public abstract class ForeshadowBase : MonoBehaviour
{
    public abstract void SetForeShadow(ForeShadowTypes foreShadow);
}
