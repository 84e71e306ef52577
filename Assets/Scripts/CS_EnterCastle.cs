/*
 * Pauses, applies cutscenCam through ApplyCam, then yields FadeToGameplayCam(.5f) until it
 * completes.
 */
using System.Collections;
using UnityEngine;

public class CS_EnterCastle : CutsceneBase
{
    [SerializeField] private Camera cutscenCam;

    public override IEnumerator DoCutscene()
    {
        Pause();
        ApplyCam(cutscenCam);
        yield return FadeToGameplayCam(.5f);
    }
}
