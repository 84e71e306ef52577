/*
 * Keeps the current cooldown round and max, shows the round on a CountdownBar and raises
 * OnCooldownUpdate with each new round. When maxSet is false, UpdateRoundValue first reads
 * MaxWaitTime from the sibling AiSettingsContainer into the bar.
 */
using System;
using UnityEngine;

public class CooldownTimer : MonoBehaviour
{
    public System.Action<int> OnCooldownUpdate;
    [SerializeField] CountdownBar bar;
    private bool maxSet;
    int round;
    public int Round => round;
    int max;
    public int Max => max;

    void OnValidate()
    {
        if (this.bar == null)
        {
            this.bar = this.GetComponentInChildren<CountdownBar>();
        }
    }

    public virtual void UpdateRoundValue(int _round)
    {
        if (!this.maxSet)
        {
            this.max = this.GetComponent<AiSettingsContainer>().MaxWaitTime;
            this.bar.SetMax(this.max);
        }

        this.bar.ReverseFill(_round);
        this.round = _round;
        // Listeners are invoked after round is stored, so Round already returns the new value
        // inside the callback.
        this.OnCooldownUpdate?.Invoke(_round);
    }
}
