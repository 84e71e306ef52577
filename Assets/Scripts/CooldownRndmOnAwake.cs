/*
 * Seeds an AI cooldown at Awake. It chooses a start count, writes it into the behavior tree
 * variable named variableName, and passes it to CooldownTimer.UpdateRoundValue so the timer starts
 * from the same count. randomize picks a random start; otherwise forceStartCounter is used.
 * OnValidate fills any missing reference from the same GameObject.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

public class CooldownRndmOnAwake : MonoBehaviour
{
    [SerializeField] BehaviorTree behaviorTree;
    [SerializeField] AiSettingsContainer aiSettings;
    [SerializeField] CooldownTimer cooldownTimer;
    [SerializeField] string variableName = "countdown";
    [SerializeField] bool randomize = true;
    [SerializeField] int forceStartCounter = 0;
    
    void OnValidate()
    {
        if (aiSettings == null)
        {
            this.aiSettings = this.GetComponent<AiSettingsContainer>();
        }
        if (behaviorTree == null)
        {
            this.behaviorTree = this.GetComponent<BehaviorTree>();
        }
        if (cooldownTimer == null)
        {
            this.cooldownTimer = this.GetComponent<CooldownTimer>();
        }
    }

    void Awake()
    {
        if (this.randomize)
        {
            SetRndStart();
        }
        else
        {
            Force();
        }
    }
    
    void SetRndStart()
    {
        // Random.Range with ints excludes the upper bound. With MaxWaitTime 5 the start is 0 to 4,
        // never 5.
        int randomStartCounter = Random.Range(0, aiSettings.MaxWaitTime);
        this.behaviorTree.SetVariableValue(this.variableName, randomStartCounter);
        // A missing variable only logs an error here; the timer below is still updated.
        if (this.behaviorTree.GetVariable(this.variableName) == null)
        {
            Debug.LogError("no Variable " + variableName + " on " + transform.name);
        }
        cooldownTimer.UpdateRoundValue(randomStartCounter);
    }
    
    void Force()
    {
        // A value above MaxWaitTime only warns. It is still written to the tree and to the timer.
        if (this.forceStartCounter > this.aiSettings.MaxWaitTime)
        {
            Debug.LogWarning("Forced StartCounter bigger than max Waittime");
        }
        this.behaviorTree.SetVariableValue(this.variableName, this.forceStartCounter);
        cooldownTimer.UpdateRoundValue(this.forceStartCounter);
    }
}
