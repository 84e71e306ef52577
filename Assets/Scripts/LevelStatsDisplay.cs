/*
 * Fills three labels from LevelStatsObserver's counters whenever the state becomes GameOverScreen.
 * The labels are a snapshot taken at that moment and do not update during play.
 */
using TMPro;
using UnityEngine;

public class LevelStatsDisplay : MonoBehaviour
{
    public LevelStatsObserver statsObserver;
    public TextMeshProUGUI stepsMadeLabel;
    public TextMeshProUGUI diedLabel;
    public TextMeshProUGUI killedLabel;
    private void Start()
    {
        GameEventManager.instance.OnStateChanged += StateChanged;
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnStateChanged -= StateChanged;
    }

    private void StateChanged(GameStates state)
    {
        if (state == GameStates.GameOverScreen)
        {
            UpdateStats();
        }
    }

    private void UpdateStats()
    {
        // These read the observer's public counters directly, so statsObserver must be assigned in
        // the Inspector before a GameOverScreen transition.
        stepsMadeLabel.text = statsObserver.stepsMade.ToString();
        diedLabel.text = statsObserver.died.ToString();
        killedLabel.text = statsObserver.killings.ToString();
    }
}
