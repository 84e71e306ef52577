/*
 * Triggers the assigned cutscene once all watched enemies have died.
 */
using UnityEngine;

public class HandleDeadEnemiesCutscene : HandleDeadEnemies
{
    public CutsceneBase cutsceneToTrigger;
    public override void AllAreDead()
    {
        cutsceneToTrigger.SetTriggered();
    }
}
