/*
 * Listens to a CooldownTimer and calls FxManager.PlayerIngameText with "!" at this object's
 * position each time the timer reports round 0. In the editor, OnValidate fills the timer from the
 * same GameObject. Start subscribes Feedback and OnDestroy unsubscribes it.
 */
using UnityEngine;

public class CoolDownAnticipateFeedback : MonoBehaviour
{
    [SerializeField] CooldownTimer cooldownTimer;
    
    void OnValidate()
    {
        if (this.cooldownTimer == null)
        {
            this.cooldownTimer = this.GetComponent<CooldownTimer>();
        }

        if (this.cooldownTimer == null)
        {
            Debug.LogWarning("You need a cooldowntimer component for " + this.transform.name);
        }
    }

    void Start()
    {
        this.cooldownTimer.OnCooldownUpdate += Feedback;
    }

    void OnDestroy()
    {
        this.cooldownTimer.OnCooldownUpdate -= Feedback;
    }

    void Feedback(int round)
    {
        if (round == 0)
        {
            FxManager.instance.PlayerIngameText(this.transform.position, "!");
        }
    }
}
