/*
 * Shows the countdown to the next backup troops. It subscribes to CombatSendNewTroops and turns
 * each (current, target) pair into label text, visibility and color, and it hides the label when a
 * fight ends.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CombatSendNewTroopTimer : MonoBehaviour
{
    [SerializeField] CombatSendNewTroops combatTroopsObserver = null;
    [SerializeField] TextMeshProUGUI timerLabel = null;

    // Start is called before the first frame update
    void Start()
    {
        combatTroopsObserver.OnFightStarted += FightStarted;
        combatTroopsObserver.OnFightEnd += FightEnd;
        combatTroopsObserver.OnTimeUpdate += TimerUpdate;
        // Hiding at startup keeps the label off until a time update brings the countdown under
        // ten.
        FightEnd();
    }

    private void OnDestroy()
    {
        combatTroopsObserver.OnFightStarted -= FightStarted;
        combatTroopsObserver.OnFightEnd -= FightEnd;
        combatTroopsObserver.OnTimeUpdate -= TimerUpdate;
    }

    void FightStarted()
    {
    }

    void FightEnd()
    {
        timerLabel.enabled = false;
    }

    void TimerUpdate(int current, int targetTime)
    {
        // Example with target 30: current 0 gives 30 and the label stays hidden; current 25 gives
        // 5, shown in green; current 28 gives 2, shown in red.
        int tick = targetTime - current;
        timerLabel.text = tick.ToString();

        if (tick < 10)
        {
            timerLabel.enabled = true;
        }
        else
        {
            timerLabel.enabled = false;
        }

        if (tick < 3)
        {
            timerLabel.color = Color.red;
        }
        else
        {
            timerLabel.color = Color.green;
        }
    }
}
