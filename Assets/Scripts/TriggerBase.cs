/*
 * Base for scene triggers. Collider contacts only mark a trigger TRIGGERED; the subclass's
 * ExecuteTigger runs later through UpdateTrigger, or right away through InstantTrigger or
 * triggerOnStart. After a run, the state returns to IDLE, or goes to OFF when onlyOnce is set, and
 * an OFF trigger ignores further contacts. The trigger flags choose which colliders count: the
 * player, non-enemy bullets, or objects tagged Enemy. onTriggerStay also lets objects already
 * inside count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class TriggerBase : MonoBehaviour
{
    public enum TriggerStates
    {
        IDLE,
        TRIGGERED,
        OFF
    }

    /// <summary>
    /// IDLE accepts a contact, TRIGGERED waits for UpdateTrigger to run it, and OFF ignores
    /// contacts.
    /// </summary>
    public TriggerStates triggerState = TriggerStates.IDLE;
    public GameObject player;

    public bool onlyOnce = true;
    public bool isActive = true;
    public bool triggerByPlayer = true;
    public bool triggeredByBubble = false;
    public bool triggerByEnemy = false;
    public bool onTriggerStay = false;
    public bool triggerOnStart = false;

    public abstract void SetActive(bool _active);

    protected abstract IEnumerator ExecuteTigger();

    private void Start()
    {
        if (triggerOnStart)
        {
            InstantTrigger();
        }
    }

    public virtual void Init()
    {

    }

    public void InstantTrigger()
    {
        // The coroutine is started, not awaited, so the state below changes right after its first
        // step rather than when it finishes.
        StartCoroutine(ExecuteTigger());

        if (onlyOnce)
        {
            triggerState = TriggerStates.OFF;
        }
        else
        {
            triggerState = TriggerStates.IDLE;
        }
    }

    public bool WasTriggered()
    {
        return (triggerState == TriggerStates.TRIGGERED);
    }

    /// <summary>
    /// Yields until ExecuteTigger completes, so a caller that yields on this waits for the whole
    /// trigger effect.
    /// </summary>
    public IEnumerator UpdateTrigger()
    {
        if (triggerState == TriggerStates.TRIGGERED)
        {
            yield return StartCoroutine(ExecuteTigger());
            if (onlyOnce)
            {
                triggerState = TriggerStates.OFF;
            }
            else
            {
                triggerState = TriggerStates.IDLE;
            }
        }
        else
        {

            yield break;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.LogWarning("TRIGGERED" + transform.name);
        PlayerStats stats = other.gameObject.GetComponent<PlayerStats>();
        DrivenBullet bullet = other.gameObject.GetComponent<DrivenBullet>();

        if (stats && triggerState == TriggerStates.IDLE && triggerByPlayer)
        {
            triggerState = TriggerStates.TRIGGERED;
            // Kept for ExecuteTigger implementations that act on the player, as the beam trigger
            // does.
            player = stats.gameObject;
        }

        if (other.tag == "Enemy" && triggerState == TriggerStates.IDLE && triggerByEnemy)
        {
            triggerState = TriggerStates.TRIGGERED;
        }

        if (bullet && triggerState == TriggerStates.IDLE && triggeredByBubble && !bullet.GetIsEnemyBullet())
        {
            triggerState = TriggerStates.TRIGGERED;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (!onTriggerStay)
        {
            return;
        }
        PlayerStats stats = other.gameObject.GetComponent<PlayerStats>();
        DrivenBullet bullet = other.gameObject.GetComponent<DrivenBullet>();

        if (stats && triggerState == TriggerStates.IDLE && triggerByPlayer)
        {
            triggerState = TriggerStates.TRIGGERED;
            player = stats.gameObject;
        }

        if (bullet && triggerState == TriggerStates.IDLE && triggeredByBubble && !bullet.GetIsEnemyBullet())
        {
            triggerState = TriggerStates.TRIGGERED;

        }

        if (other.tag == "Enemy" && triggerState == TriggerStates.IDLE && triggerByEnemy)
        {
            triggerState = TriggerStates.TRIGGERED;
        }
    }

}
