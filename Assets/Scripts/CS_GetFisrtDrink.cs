/*
 * Cutscene that hides bottleImage, pauses, runs three ShowText lines as child coroutines while
 * Vorsteller holds feedbackImage, waits half a second, then calls UnlockDrinkMenu and adds
 * drinkReadyToUse.
 */
using System.Collections;
using UnityEngine;

public class CS_GetFisrtDrink : CutsceneBase
{
    [SerializeField] ToolBase drinkReadyToUse;
    [SerializeField] GameObject bottleImage;
    [SerializeField] Sprite feedbackImage;

    public override IEnumerator DoCutscene()
    {
        bottleImage.SetActive(false);
        Pause();
                Vorsteller.instance.InitVorsteller(feedbackImage, "Vergiss mich");
                yield return StartCoroutine( ShowText("Da fand Paul ein kleines Fläschlein."));
                yield return StartCoroutine( ShowText( "Und weil er durstig war"));
                yield return StartCoroutine( ShowText(  "nahm er gleich einen kräftigen Schluck"));
                Vorsteller.instance.DisableVorsteller();
                yield return new WaitForSeconds(.5f);
        // UnlockDrinkMenu runs before AddDrink, so the menu is unlocked by the time the drink is
        // added.
        UnlockDrinkMenu();
        AddDrink(drinkReadyToUse);
        
        yield return null;
    }
}
