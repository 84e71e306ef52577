/*
 * Copies the configured starting health from the AiSettingsContainer into the DamageHandlerEnemy
 * on the same object at Awake, and again whenever ResetHealth is called; OnValidate fills the
 * container reference in the editor.
 */
using UnityEngine;

public class DistributeAiSettings : MonoBehaviour {

  [SerializeField] AiSettingsContainer aiSettingsContainer;

  void OnValidate() {
    if (aiSettingsContainer == null) { // try to get if none set
      aiSettingsContainer = GetComponent<AiSettingsContainer>();
    }

    if (aiSettingsContainer == null) {
      Debug.LogError("Warning you have to attach a aisettingscontainer to " + transform.name);
    }
  }

  void Awake() {
    ResetHealth();
  }

  public void ResetHealth() {
    var damageHanlderEnemy = GetComponent<DamageHandlerEnemy>();
    if (damageHanlderEnemy) {
      damageHanlderEnemy.SetInitHealth(aiSettingsContainer.InitHealth);
    }
  }
}
