/*
 * Invokes triggered with true whenever a collider carrying PlayerMovementTileBased enters this
 * object's trigger.
 */
using UnityEngine;
using UnityEngine.Events;


public class TriggerAction : MonoBehaviour
{
    public UnityEvent<bool> triggered;

    private void OnTriggerEnter(Collider other)
    {
        PlayerMovementTileBased _player = other.transform.GetComponent<PlayerMovementTileBased>();

        if (_player != null)
        {
            triggered?.Invoke(true);
        }
    }
}
