/*
 * Fires combatTrigger, pauses, waits three seconds, passes enemySprite and enemyDescription to
 * Vorsteller, then disables it after three more seconds.
 */
using UnityEngine;
using System.Collections;

public class CS_NervigeGedanken : CutsceneBase
{
    [SerializeField] Sprite enemySprite;
    [SerializeField] string enemyDescription;
    [SerializeField] CombatTrigger combatTrigger;

    public override IEnumerator DoCutscene()
    {
        combatTrigger.InstantTrigger();
        Pause();
        yield return new WaitForSeconds(3f);
        Vorsteller.instance.InitVorsteller(enemySprite, enemyDescription);
        yield return new WaitForSeconds(3f);
        Vorsteller.instance.DisableVorsteller();
    }
}
