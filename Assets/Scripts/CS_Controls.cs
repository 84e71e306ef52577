/*
 * Cutscene that pauses, yields three ShowText lines one after another, then yields one more frame
 * with yield return null.
 */
using System.Collections;
using UnityEngine;

public class CS_Controls : CutsceneBase
{
    public override IEnumerator DoCutscene()
    {
        Pause();
        yield return ShowText("Drücke W A S D um dich zu bewegen");
        yield return ShowText("oder halte die linke Maustaste gedrückt!");
        yield return ShowText("Entkomme durch die Tür!");
        yield return null;
    }
}
