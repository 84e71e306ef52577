/*
 * Sends an enemy's configured step sound on to GameEventManager each time its DrivenBehaviour
 * reports a step.
 */
using UnityEngine;

public class StepSoundEnemyObserver : MonoBehaviour
{
    [SerializeField] DrivenBehaviour drivenBehaviour;
    [SerializeField] AudioEnums stepSound;

    /// <summary>
    /// In the editor this fills drivenBehaviour from the same GameObject when it is unset.
    /// </summary>
    private void OnValidate() {
        if (drivenBehaviour == null) {
            drivenBehaviour = GetComponent<DrivenBehaviour>();
        }
    }

    private void Start() {
        drivenBehaviour.OnMadeAStep += InformEventManager;
    }

    private void OnDestroy() {
        drivenBehaviour.OnMadeAStep -= InformEventManager;
    }

    void InformEventManager() {
        GameEventManager.instance.EnemyMadeAFoodSteo(stepSound);
    }
}
