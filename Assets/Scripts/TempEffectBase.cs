/*
 * Abstract asset for a timed effect: it keeps a serialized duration, string and int ids and an
 * icon behind read-only properties, while subclasses apply and remove the effect on a given
 * GameObject.
 */
using UnityEngine;

using JalveNor.Map;

using JalveNor.Lorvatix.Feedback;



public abstract class TempEffectBase : ScriptableObject
{
    [SerializeField]
    int duration;
    [SerializeField]
    string tempFXid;
    [SerializeField]
    int postFXID;
    [SerializeField]
    Sprite icon;

    public int Duration
    {
        get { return duration; }
    }

    public string TempFXid
    {
        get { return tempFXid; }
    }

    public int PostFXID
    {
        get { return postFXID; }
    }

    public Sprite Icon
    {
        get { return icon; }
    }

    public abstract void ApplyEffect(GameObject effectsStore);

    public abstract void RemoveEffect(GameObject effectsStore);
    /// <summary>
    /// Base value is a constant 1; both subclasses shown override it to derive their value from
    /// Duration.
    /// </summary>
    public virtual float GetTempEffectValue()
    {
        return 1;
    }
}
