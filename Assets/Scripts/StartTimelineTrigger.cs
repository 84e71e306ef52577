/*
 * Plays the assigned timeline and switches the game to the cutscene state when a Player-tagged
 * collider enters.
 */
using JalveNor.Types;
using UnityEngine;
using UnityEngine.Playables;

public class StartTimelineTrigger : MonoBehaviour
{
    [SerializeField] PlayableDirector playableDirector;
    void Start()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
       // Colliders with any other tag are ignored.
       if(other.transform.tag == "Player")
       {
            playableDirector.Play();
            StateManager.instance.ChangeState(GameStates.Cutscene);
       }
    }
}
