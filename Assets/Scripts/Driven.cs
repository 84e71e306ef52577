/*
 * Abstract base for objects moved step by step. Subclasses supply OnStepStart and OnStepEnd and
 * may override Progress and PrallelProgress, which by default only wait one frame. Changes to
 * activity are broadcast through OnSetActive. A pooled instance is released back to parentPool
 * when it is set dead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Pool;

public abstract class Driven : MonoBehaviour
{

    protected Vector3 startPos;
    public Vector3 endPos;
    public bool isActive = true, isDead, isVisible = true;


    public System.Action<float> OnSProgressing;
    public System.Action<bool> OnSetActive;

    protected ObjectPool<GameObject> parentPool;

    protected bool isReleased = false;
    
    float maxDistanceForVisualTweening = 10f;

    public abstract void OnStepStart();
    public abstract void OnStepEnd();

    public virtual void Init()
    {
        SetVisible(isVisible);
    }

    public virtual void SetDefaultValues()
    {
    }

    public virtual void SetStartEndPos(Vector3Int position)
    {
        // Both positions start on the same tile, so no movement is pending until endPos is
        // changed.
        startPos = position;
        endPos = position;
    }

    public virtual bool StepStartDone()
    {
        // By default the step start counts as finished at once.
        return true;
    }

    public virtual IEnumerator Progress(System.Func<bool> skippCondition)
    {
        yield return null;
    }

    public virtual IEnumerator PrallelProgress(System.Func<bool> skippCondition)
    {
        yield return null;
    }

    public virtual void SetIsActive(bool _isActive)
    {
        isActive = _isActive;
        // Listeners are notified even when the value is unchanged; with no subscribers the
        // null-conditional skips the call.
        OnSetActive?.Invoke(isActive);
    }

    public virtual bool GetIsActive()
    {
        return isActive;
    }

    /// <summary>
    /// Only pooled instances are handed back; without a pool this does nothing.
    /// </summary>
    public virtual void SetDead()
    {
        if (parentPool != null) parentPool.Release(gameObject);
    }

    public virtual void SetVisible(bool _vis)
    {
        // Only the flag is stored here; Init passes the current isVisible back through this
        // virtual call.
        isVisible = _vis;
    }

    public virtual void ResetToAlive()
    {
    }

    /// <summary>
    /// True only within 10 units of the reference point, for example 9.9 away gives true and 10
    /// gives false.
    /// </summary>
    public bool ShowTweening(Vector3 referencePoint)
    {
        float distance = Vector3.Distance(transform.position, referencePoint);
        return distance < maxDistanceForVisualTweening;
    }
}
