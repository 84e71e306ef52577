using UnityEngine;

// interface for objects that can store effects

public interface IEffectStore
{
    /// <summary>
    /// implementers decide whether a repeated effect stacks or replaces
    /// </summary>
    public void AddEffect(TempEffectBase tempEffect);
}
