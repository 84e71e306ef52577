/*
 * Trigger that introduces every configured AI one after another through the Vorsteller overlay,
 * and saves and restores its trigger state.
 */
using System.Collections;
using UnityEngine;

public class TriggerVorsteller : TriggerBase, ISave
{
    [SerializeField]
    private AiSettingsContainer[] aiSettingsContainers;

    public override void SetActive(bool _active)
    {
        isActive = _active;
    }

    protected override IEnumerator ExecuteTigger()
    {
        // The game stays in the Cutscene state until every card has been shown in array order.
        StateManager.instance.ChangeState(GameStates.Cutscene);

        foreach (AiSettingsContainer ai in aiSettingsContainers)
            yield return StartCoroutine(Vorsteller.instance.Present(ai.AiName, ai.VorstellerImage));
      
        StateManager.instance.ChangeState(GameStates.Gameplay);
    }

    public object CapturePersistantState()
    {
        return triggerState;
    }

    public void RestorePersistentState(object state)
    {
        // A null saved state keeps the current triggerState; a non-null one must be a
        // TriggerStates value or the cast throws.
        if (state != null)
        {
            triggerState = (TriggerStates)state;
        }
    }
}
