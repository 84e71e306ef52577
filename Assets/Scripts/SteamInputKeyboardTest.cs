/*
 * A component whose Start and Update hooks both have empty bodies.
 */
using UnityEngine;

public class SteamInputKeyboardTest : MonoBehaviour
{

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
