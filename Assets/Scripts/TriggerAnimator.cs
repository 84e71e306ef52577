/*
 * Fires the named Animator trigger when this trigger runs. SetActive enables or disables its
 * collider, and with it whether contacts can set it off.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class TriggerAnimator : TriggerBase
{
    [SerializeField] Collider myCollider;
    [SerializeField] private Animator animator;
    [SerializeField] private string trigger = "Drama";

    public override void SetActive(bool _active)
    {
        myCollider.enabled = _active;
    }

    protected override IEnumerator ExecuteTigger()
    {
        animator.SetTrigger(trigger);

        yield return null;
    }
}
