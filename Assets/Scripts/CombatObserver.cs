/*
 * Limits how long a fight can last. Between the global combat start and end events, it counts
 * OnStepStart calls and tells the CombatManager the fight is over once the count goes above
 * maxFightDuration.
 */
using JalveNor.Lorvatix.Combat;
using UnityEngine;

public class CombatObserver : Driven
{
    [SerializeField] CombatManager combatManager = null;

    private int fightDuration = 0;
    const int maxFightDuration = 100;
    private bool fightIsGoingOn = false;
    

    private void OnValidate()
    {
        if (combatManager == null)
        {
            combatManager = GetComponent<CombatManager>();
        }
    }

    private void Start()
    {
        // Subscribing in Start needs GameEventManager.instance to exist by then.
        GameEventManager.instance.OnCombatStarted += StartTheFight;
        GameEventManager.instance.OnCombatEnd += StopTheFight;
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnCombatStarted -= StartTheFight;
        GameEventManager.instance.OnCombatEnd -= StopTheFight;
    }

    //New combat start 
    void StartTheFight()
    {
        fightIsGoingOn = true;  
        fightDuration = 0;
    }

    //Combat end
    void StopTheFight()
    {
        fightIsGoingOn = false;
    }

    public override void OnStepStart()
    {
        if (fightIsGoingOn)
        { 
            fightDuration++; 
        }
        else
        {
            return; 
        }

        // With a limit of 100, FightIsOver fires on the 101st counted step. The flag is cleared
        // first, so later steps stop counting until a new combat start.
        if (fightDuration > maxFightDuration)
        {
            fightIsGoingOn = false;

            combatManager.FightIsOver();

            fightDuration = 0; 
        }
    }

    public override void OnStepEnd()
    {
    }
}
