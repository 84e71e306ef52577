using UnityEngine;
public class MusciController : MonoBehaviour
{
    public UnityEngine.Audio.AudioMixer masterMixer;
    public UnityEngine.Audio.AudioMixerSnapshot onSnap;
    public UnityEngine.Audio.AudioMixerSnapshot offSnap;
    /// <summary>
    /// Tracks the current snapshot so each transition starts only once per press or release.
    /// </summary>
    bool isOn = false;
    // Start is called before the first frame update
    void Start()
    {
        masterMixer.SetFloat("BeatVolue", 1);
    }

    // Update is called once per frame
    void Update()
    {
        // Snapshot fades in over 2 seconds while any key is held and out over 4 seconds once all
        // are released.
        if (Input.anyKey && !isOn)
        {
            onSnap.TransitionTo(2);
            isOn = true;
        }
        else if (!Input.anyKey && isOn)
        {
            offSnap.TransitionTo(4);
            isOn = false;
        }
    }

    void ToggleAction()
    {

    }
}
