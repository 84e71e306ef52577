/*
 * Collect strategy that triggers a tool's effect at once: it starts a coroutine on the collector
 * that runs the tool's targeting and then each of its effects in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Collect InstantFX", menuName = "Tools/Collect/InstantTriggerFX")]
public class CollectInstantFX : CollectStrategy
{
    public override bool Collect(ToolBase tool, GameObject collector)
    {
        collector.GetComponent<MonoBehaviour>().StartCoroutine(DoEffects(tool, collector));

        // Returns before the effects finish, while the coroutine keeps running on the collector.
        return true;
    }

    IEnumerator DoEffects(ToolBase tool, GameObject collector)
    {
        ToolData newData = new ToolData(collector.GetComponent<IToolUser>());
        
        newData.playerPosAtEffectStart = collector.GetComponent<MapEntity>().GetTilePos();
        // Targeting runs init, do and end in one pass with a default input, anchored at the
        // collector's tile position.
        tool.targetStrategy.InitTargeting(newData);
        tool.targetStrategy.DoTargeting(newData, new CustomStructs.CustomInput());
        tool.targetStrategy.EndTargeting(newData);

        GameEventManager.instance.DoInstantEffect("INSTANT " + tool.ItemName);

        foreach (var effect in tool.effectStrategies)
        {
            // Each effect waits for the previous one to complete.
            yield return collector.GetComponent<MonoBehaviour>().StartCoroutine(effect.DoingEffectViaUser(newData));
        }
    }
}
