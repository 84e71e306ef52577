/*
 * Opens or closes a door by switching the solidity and layer of its map entities, hiding or
 * showing its closed sprites and open indicators, and playing dust. Start applies the serialized
 * open flag, and OpenDoor and CloseDoor also raise the door event with the door type.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    [SerializeField] private MapEntity[] doorEntities;
    [SerializeField] private SpriteRenderer[] visObjects;
    [SerializeField] private bool isOpen;
    [SerializeField] private ParticleSystem doorDust;
    [SerializeField] private DoorTypes doorType;
    [SerializeField] private GameObject[] openDoorIndicators;

    public Transform doorAnim;

    public bool IsOpen { get => isOpen; set => isOpen = value; }

    public void Start()
    {
        SetDoorState(IsOpen);
    }
    public void CloseDoor()
    {
        SetDoorState(false);
        GameEventManager.instance.DoorOpened(doorType);
    }
    public void OpenDoor()
    {
        SetDoorState(true);
        GameEventManager.instance.DoorOpened(doorType);
    }
    public void SetDoorState(bool _isOpen)
    {

        IsOpen = _isOpen;

        for (int i = 0; i < doorEntities.Length; i++)
        {
            doorEntities[i].SetSolid(!IsOpen);

            // Open doors go to layer 2, Unity's built-in Ignore Raycast layer, and closed doors
            // return to the Default layer 0.
            if (isOpen)
            {
                doorEntities[i].gameObject.layer = 2;
            }
            else
            {
                doorEntities[i].gameObject.layer = 0;
            }
        }
        for (int i = 0; i < visObjects.Length; i++)
        {
            visObjects[i].enabled = !IsOpen;
        }

        if (openDoorIndicators != null)
        {
            for (int i = 0; i < openDoorIndicators.Length; i++)
            {
                openDoorIndicators[i].SetActive(IsOpen);
            }
        }
        // Dust also plays on the call from Start, not only on later changes.
        doorDust.Play();
    }
}
