/*
 * Abstract ScriptableObject base for tool effects, each run as a coroutine over a ToolData. The
 * static actions are shared by every effect and pass an audio enum and a transform to their
 * listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class EffecStrategy : ScriptableObject
    {
    public static Action<AudioEnums, Transform> OnEffectStep;
    public static Action<AudioEnums, Transform> OnEffectFailed;
    public static Action<AudioEnums, Transform> OnEffectSuccess;
    public abstract IEnumerator DoingEffectViaUser(ToolData data);
    public virtual Vector3Int GetPositionAfterEffect(ToolData toolData)
    {
        return toolData.playerPosAtEffectStart;
    }
    public virtual float GetEffectValue()
    {
        return 0;
    }

    public virtual int GetDamage()
    {
        return 0;
    }
    }
