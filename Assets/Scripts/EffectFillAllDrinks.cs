/*
 * Fills all of the user's drinks in one call, finishes after one frame, and reports an effect
 * value of 5.
 */
using System.Collections;
using UnityEngine;


[CreateAssetMenuAttribute(fileName = "Fill All Drinks", menuName = "Tools/Effects/Fill Drinks")]
public class EffectFillAllDrinks : EffecStrategy
{
    
    public override IEnumerator DoingEffectViaUser(ToolData data)
    {
        data.GetUser().FillAllDrinks();
        yield return null;
    }

    public override float GetEffectValue()
    {
        return 5;
    }

}
