/*
 * Spawns the GameManager prefab in core when no instance exists yet.
 */
using UnityEngine;

public class CoreSpawner : MonoBehaviour
{
    public GameManager core;
    
    private void Start()
    {
        if (GameManager.instance == null)
        {
            Instantiate(core);
        }
    }
}
