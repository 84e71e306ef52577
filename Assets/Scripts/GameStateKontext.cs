/*
 * Runs a state pattern: it holds the current IState and forwards pause clicks to it, and
 * ChangeState exits the old state before entering the new one. Each Awake overwrites the static
 * reference with the latest instance.
 */
using UnityEngine;

public class GameStateKontext : MonoBehaviour

{
   private IState currentState;
   public static GameStateKontext StateKontext;

    private void Awake()
    {
       
       
        StateKontext = this;
      

    }

    public void PauseClicked()
    {
        // currentState is unset until ChangeState has been called at least once.
        currentState.PauseClicked(this);
    }


    



    public void ChangeState(IState newState)
    {
        currentState?.ExitState();
        // The new state is entered before it becomes current, so its EnterState still sees the
        // previous state stored here.
        newState.EnterState();
        currentState = newState;
    }
    

    public void Update()
    {
    }

   

    
}
