/*
 * Timed effect asset that freezes the target through its IFreezeable component and unfreezes it on
 * removal, logging the object's name when applying finds no such component.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ModifierFreeze", menuName = "TempModifier/ModifieFreeze")]
public class TempEffectsFreeze : TempEffectBase
{
    public override void ApplyEffect(GameObject effectsStore)
    {
        IFreezeable freezeable = effectsStore.GetComponent<IFreezeable>();

        Debug.Log("TRY TO APPLY FREEZE");
        if (freezeable != null)
        {
            freezeable.Freeze(true);
        }
        else
        {
            Debug.Log("FREEZ NOT ON" + effectsStore.transform.name);
        }


    }

    public override void RemoveEffect(GameObject effectsStore)
    {
        IFreezeable freezeable = effectsStore.GetComponent<IFreezeable>();
        // Removal silently does nothing when the component is missing.
        if (freezeable != null)
        {
            freezeable.Freeze(false);
        }
    }

    /// <summary>
    /// The value is Duration alone, with no modifier to scale it.
    /// </summary>
    public override float GetTempEffectValue()
    {
        return Duration;
    }
}
