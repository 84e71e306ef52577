/*
 * Pauses, then fires combatTrigger, which is typed as TriggerBase rather than CombatTrigger, so
 * any TriggerBase can be assigned. After that it yields five ShowText lines in order.
 */
using System.Collections;
using UnityEngine;

public class CS_SenslessForce : CutsceneBase
{
    [SerializeField] TriggerBase combatTrigger;
    [SerializeField] Sprite enemySprite;
    public override IEnumerator DoCutscene()
    {
        Pause();
        combatTrigger.InstantTrigger();
        yield return ShowText("Das war ärgerlich, aber abzusehen.");
        yield return ShowText("Die Dorfbewohner hatte noch jemanden in das Loch geschmissen.");
        yield return ShowText("Jemanden der Pau gefährlich werden konnte");
        yield return ShowText("Paul wusste er musste sie verschwinden lassen.");
        yield return ShowText("Er hatte ja seinen Trank, der ihm schon vorher geholfen hatte.");
    }
}
