using System;
using UnityEngine;

/// <summary>
/// Counts down while the player holds a turn without moving; once it runs out a heartbeat sounds
/// every beat interval until the player makes a step.
/// </summary>
public class PlayerMoveCountDown : MonoBehaviour
{
    public static Action OnHeartBeat;

    [SerializeField] private float secondsUntilHeartBeat = 8f;
    [SerializeField] private float heartBeatInterval = 1f;

    private float countDown;
    private bool waitingForPlayer;

    private void Start()
    {
        DriverLinearv02.OnWaitingForPlayer += StartCountDown;
        GameEventManager.instance.OnPlayerMadeStep += StopCountDown;
    }

    private void OnDestroy()
    {
        DriverLinearv02.OnWaitingForPlayer -= StartCountDown;
        if (GameEventManager.instance)
        {
            GameEventManager.instance.OnPlayerMadeStep -= StopCountDown;
        }
    }

    private void StartCountDown(PlayerManager player)
    {
        countDown = secondsUntilHeartBeat;
        waitingForPlayer = true;
    }

    private void StopCountDown()
    {
        waitingForPlayer = false;
    }

    private void Update()
    {
        // Menus, cutscenes and the death and fall sequences hold the count.
        if (!waitingForPlayer || StateManager.instance.CurrentState != GameStates.Gameplay)
        {
            return;
        }

        countDown -= Time.deltaTime;
        if (countDown <= 0)
        {
            OnHeartBeat?.Invoke();
            countDown = heartBeatInterval;
        }
    }
}
