/*
 * Cutscene that pauses, calls TempSaveManager.SaveAllTemp, fires combatTrigger at once, then keeps
 * Vorsteller initialised with enemySprite and enemyName for 1.5 seconds; the whole run takes three
 * seconds of waits.
 */
using UnityEngine;
using System.Collections;

public class CS_ActivatePresentDialogue : CutsceneBase
{
    [SerializeField] CombatTrigger combatTrigger;
    [SerializeField] Sprite enemySprite;
    [SerializeField] string enemyName;

    public override IEnumerator DoCutscene()
    {
        Pause();
        TempSaveManager.instance.SaveAllTemp();
        combatTrigger.InstantTrigger();

        yield return new WaitForSeconds(1);
        Vorsteller.instance.InitVorsteller(enemySprite, enemyName);
        yield return new WaitForSeconds(1);

        yield return new WaitForSeconds(.5f);
        Vorsteller.instance.DisableVorsteller();
        yield return new WaitForSeconds(.5f);
    }
}
