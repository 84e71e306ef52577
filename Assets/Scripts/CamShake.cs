/*
 * Fires the DoShake UnityEvent when Shake is called, but only while camera shake is switched on in
 * PersistantGameSettings. It reads that setting in Start, keeps it current through the settings
 * change event, and unsubscribes in OnDestroy.
 */
using UnityEngine;
using UnityEngine.Events;

public class CamShake : MonoBehaviour {
    public static CamShake instance;
    public UnityEvent DoShake;
    bool isActive = true;

    void Awake() {
        instance = this;
    }

    void Start() {
        PersistantGameSettings.instance.OnCamShakeChanged += SetActive;
        isActive = PersistantGameSettings.instance.GetCamShake();
    }

    void OnDestroy() {
        PersistantGameSettings.instance.OnCamShakeChanged -= SetActive;
    }

    void SetActive(bool active) {
        isActive = active;
    }

    public void Shake(float _duration = 0.3f, float _strength = .3f) {

        if (isActive) {
            DoShake?.Invoke();
        }
    }
}
