using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The level exit: when the player steps onto it, the world step ends with OnTriggerScene, which
/// brings up the level end screen with the level to go to next.
/// </summary>
public class DrivenEndTrigger : TriggerBase
{
    public static Action<LevelInfos> OnTriggerScene;

    [SerializeField] private LevelInfos nextLevel;

    protected override IEnumerator ExecuteTigger()
    {
        if (isActive)
        {
            OnTriggerScene?.Invoke(nextLevel);
        }
        yield return null;
    }

    public override void SetActive(bool _active)
    {
        isActive = _active;
    }
}
