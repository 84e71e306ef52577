/*
 * Spawns one marker at start and moves it onto whichever player the static waiting event reports,
 * unsubscribing on destroy.
 */
using UnityEngine;

public class MarkActivePlayer : MonoBehaviour
{
    [SerializeField] private GameObject markPrefab;

    GameObject markInstance;

    private void Start()
    {
        markInstance = Instantiate(markPrefab);
        DriverLinearv02.OnWaitingForPlayer += Driver_OnPlayerSetActive;
    }

    private void OnDestroy()
    {
        // Without this, the static event keeps calling this destroyed component.
        DriverLinearv02.OnWaitingForPlayer -= Driver_OnPlayerSetActive;
    }

    private void Driver_OnPlayerSetActive(PlayerManager playerManager)
    {
        markInstance.transform.position = playerManager.transform.position;
    }
}
