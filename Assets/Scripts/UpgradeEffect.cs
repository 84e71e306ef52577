/*
 * Base contract for upgrade effects: a coroutine that applies the effect to an observer, and a
 * reset.
 */
using System.Collections;
using UnityEngine;

public abstract class UpgradeEffect : ScriptableObject
{
    public abstract IEnumerator DoEffect(UpgradeObserver observer);
    public abstract void ResetEffect(UpgradeObserver observer);
}
