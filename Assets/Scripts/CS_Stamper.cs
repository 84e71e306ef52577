/*
 * Pauses and yields one ShowText line, then calls InitVorsteller with enemyImage and
 * DisableVorsteller back to back.
 */
using System.Collections;
using UnityEngine;

public class CS_Stamper : CutsceneBase
{
    [SerializeField] Sprite enemyImage;
    public override IEnumerator DoCutscene()
    {
        Pause();
        yield return ShowText("Wieder ein alter Bekannter.");
        Vorsteller.instance.InitVorsteller(enemyImage, "Thorsten");
        Vorsteller.instance.DisableVorsteller();
    }
}
