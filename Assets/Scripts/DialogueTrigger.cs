/*
 * Shows the dialogue under key when an object with PlayerStats enters the collider.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    public string key = "tut";

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<PlayerStats>())
        {
            CutsceneText.instance.SetText(Dialogues.GetDialogue(key));
        }
    }
}
