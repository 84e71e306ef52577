/*
 * Cutscene that hides the bottle's SpriteRenderer, pauses, yields two ShowText lines with
 * Vorsteller holding feedbackImage over the second, then adds drinkReadyToUse between two
 * half-second waits.
 */
using UnityEngine;
using System.Collections;

public class CS_GetShoot : CutsceneBase
{
    [SerializeField] ToolBase drinkReadyToUse;
    [SerializeField] SpriteRenderer bottleImage;
    [SerializeField] Sprite feedbackImage;
    [SerializeField] string description;
    public override IEnumerator DoCutscene()
    {
        // Only the renderer is switched off, so the bottle's GameObject and its other components
        // stay active.
        bottleImage.enabled = false;
        Pause();
                yield return StartCoroutine(ShowText("Paul hatte wieder eine neue mysteröse Flüssigkeit entdeckt."));
                Vorsteller.instance.InitVorsteller(feedbackImage, "BLEIBT MIR VOM LEIB");
                yield return ShowText("Die wollte er natürlich gleich ausprobieren!");
                Vorsteller.instance.DisableVorsteller();
                yield return new WaitForSeconds(.5f);
        AddDrink(drinkReadyToUse);
        
        yield return new WaitForSeconds(.5f);
        yield return null;
    }
}
