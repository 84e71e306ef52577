using System.Collections;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;

public class TriggerDrivenStory : TriggerBase, ISave
{
    public LocalizedString narration;
    public System.Action<string> OnTriggerStory;

    [SerializeField]
    private string audioID;
    private void Start()
    {
        if(triggerOnStart)
        {
            InstantTrigger();
        }
    }
    public override void SetActive(bool _active)
    {
        isActive = _active;
    }
    /// <summary>
    /// Raises OnTriggerStory with the synchronous lookup, then starts the async narration; the
    /// coroutine ends after one frame without waiting for the narration.
    /// </summary>
    protected override IEnumerator ExecuteTigger()
    {
        OnTriggerStory?.Invoke(narration.GetLocalizedString());
        StartCoroutine(TriggerNarrationAsync(narration)); 

        yield return null;
    }
    IEnumerator TriggerNarrationAsync(LocalizedString localizedString)
    {
        string result = null;

        // WaitUntil polls for a non-null result, so if the operation never completes this
        // coroutine keeps waiting.
        localizedString.GetLocalizedStringAsync().Completed += op => result = op.Result;
        yield return new WaitUntil(() => result != null);

        var tableOp = LocalizationSettings.StringDatabase.GetTableAsync(localizedString.TableReference);
        yield return tableOp;

        var table = tableOp.Result;
        // The entry key is passed on so the narration can be identified; the null-conditional
        // keeps a missing entry from throwing.
        var currentNarration = table.GetEntry(localizedString.TableEntryReference.KeyId);

        // An empty localized string presents nothing.
        if(!string.IsNullOrEmpty(result))
        {
            DrivenReactiveNarration.instance.PresentNewStory(result, currentNarration?.Key);
        }
    }
    /// <summary>
    /// Restores the state upon loading the scene.
    /// </summary>
    /// <param name="state">The state to restore. Normally this was generated
    /// during the save phase through `CapturePersistantState`.</param>
    public void RestorePersistentState(object state)
    {
        // The cast throws if the saved object is not a TriggerStates value.
        triggerState = (TriggerBase.TriggerStates)state;
    }

    /// <summary>
    /// Captures the current trigger state for saving.
    /// </summary>
    /// <returns>The current trigger state.</returns>
    public object CapturePersistantState()
    {
        return triggerState;
    }
}
