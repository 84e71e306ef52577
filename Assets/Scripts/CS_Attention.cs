/*
 * Cutscene that pauses and yields four ShowText lines in order. Vorsteller is initialised with
 * boringGuy after the first line, so it stays up through the last three, and is disabled after the
 * fourth.
 */
using System.Collections;
using UnityEngine;

public class CS_Attention : CutsceneBase
{
    [SerializeField] private Sprite boringGuy;
    public override IEnumerator DoCutscene()
    {
        Pause();
        yield return ShowText("Da traf Paul auf einen alten Bekannten.");
        Vorsteller.instance.InitVorsteller(boringGuy, "Felix");
        yield return ShowText("Die überflüssigen Bürokraten die er einst im Loch versenkt hatte, traf er nun wieder");
        yield return ShowText("Nach wie vor warfen sie mit energiesaugenden Formularen um sich");
        yield return ShowText("Er musste vorsichtig, schritt für schritt vorgehen, um keines der Formulare ab zu bekommen");
        Vorsteller.instance.DisableVorsteller();
    }
}
