/*
 * Cutscene that fires combatTrigger before calling Pause, then yields three ShowText lines.
 * Vorsteller is initialised with enemySprite after the first line and disabled after the third, so
 * it stays visible for the last two.
 */
using System.Collections;
using UnityEngine;

public class CS_MediaWorm : CutsceneBase
{
    [SerializeField] CombatTrigger combatTrigger;
    [SerializeField] Sprite enemySprite;
    public override IEnumerator DoCutscene()
    {
        combatTrigger.InstantTrigger();
        Pause();
        yield return ShowText("Paul stieß auf den nervösen MEDIEN WURM");
        Vorsteller.instance.InitVorsteller(enemySprite, "MEDIA WORM");
        yield return ShowText("Er war schnell aber zum glück recht schwächlich und schräg drauf.");
        yield return ShowText("Jemand denn man leicht, mit ein paar Schlücken, vergessen konnte.");
        Vorsteller.instance.DisableVorsteller();
    }
}
