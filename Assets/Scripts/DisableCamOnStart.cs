using UnityEngine;

/// <summary>
/// Turns the camera off in Awake, before it renders a frame.
/// </summary>
public class DisableCamOnStart : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Camera>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
