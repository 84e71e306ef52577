/*
 * Owns the current game state and moves it only along a fixed table of allowed transitions.
 * Requests come from buttons and other scripts through ChangeState. An accepted change first
 * raises the pause and unpause signals, then broadcasts the new state through GameEventManager.
 * Rejected changes leave the state untouched and only log a warning.
 */
using System.Collections.Generic;
using UnityEngine;

public class StateManager : MonoBehaviour
{
    public static StateManager instance;

    public GameStates CurrentState => currentState;
    /// <summary>
    /// The game starts in Gameplay without a broadcast, so listeners see no StateChanged for this
    /// initial value.
    /// </summary>
    private GameStates currentState = GameStates.Gameplay;

    /// <summary>
    /// Maps each from-state to the states it may go to. A state missing as a key has no exits.
    /// Gameplay to Gameplay is listed, so re-requesting Gameplay re-broadcasts it. GameOverScreen
    /// can only go to Shop, which in turn only returns to Gameplay.
    /// </summary>
    private static readonly Dictionary< GameStates, HashSet<GameStates>> allowedTransitions = new()
    {   
        {GameStates.Gameplay ,new HashSet<GameStates>{ GameStates.Pause, GameStates.Inventory, GameStates.Shop, GameStates.Victory, GameStates.GameOverScreen, GameStates.SettingsSubMenu, GameStates.BagSlotsAppear, GameStates.Upgradestore, GameStates.SkillTree, GameStates.Gameplay, GameStates.Freeze, GameStates.Cutscene }},
        {GameStates.Pause, new HashSet<GameStates>{ GameStates.Gameplay, GameStates.SettingsSubMenu}},
        {GameStates.Inventory, new HashSet<GameStates>{ GameStates.Gameplay }},
        {GameStates.Shop, new HashSet<GameStates>{ GameStates.Gameplay  }},
        {GameStates.GameOverScreen,new HashSet<GameStates>{ GameStates.Shop  }},
        {GameStates.SettingsSubMenu,new HashSet<GameStates>{ GameStates.Gameplay  , GameStates.Pause }},
        {GameStates.Upgradestore,new HashSet<GameStates>{ GameStates.Gameplay  ,GameStates.GameOverScreen}},
        { GameStates.BagSlotsAppear, new HashSet<GameStates>{GameStates.Gameplay}},
        {GameStates.Victory, new HashSet<GameStates>{GameStates.Gameplay}},
        { GameStates.SkillTree, new HashSet<GameStates>{ GameStates.Gameplay, GameStates.GameOverScreen}},
        {GameStates.Freeze, new HashSet<GameStates>{ GameStates.Gameplay }},
        {GameStates.Cutscene, new HashSet<GameStates>{ GameStates.Gameplay, GameStates.Freeze }},
    };
    
    /// <summary>
    /// Requesting one of these while already in it is treated as a request for Gameplay, so a
    /// single key or button opens and closes it.
    /// </summary>
    private static readonly HashSet<GameStates> toggleStates = new()
    {   GameStates.Inventory, 
        GameStates.Pause,
        GameStates.Upgradestore
        
    };
    
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Example: in Pause, ChangeState(Pause) becomes Gameplay. Pause to Gameplay is allowed, so
    /// SwitchedFromPauseToGameplay fires and then StateChanged(Gameplay). In GameOverScreen,
    /// ChangeState(Gameplay) is rejected because only Shop is allowed.
    /// </summary>
    public void ChangeState(GameStates newState)
    {
        // if it’s one of our “one‑key” states and we’re already in it, go back to Gameplay
        if (toggleStates.Contains(newState) && currentState == newState)
            newState = GameStates.Gameplay;

        if (!IsTransitionAllowed(currentState, newState))
        {
            Debug.LogWarning($"Illegal transition: {currentState} → {newState}");
            return;
        }
        
        var previousState = currentState;
        currentState = newState;
        // Runs before the general broadcast, so pause listeners have already reacted when
        // StateChanged arrives.
        FireTransitionEvents(previousState, currentState);
        
        
        
        GameEventManager.instance.StateChanged(currentState);
    }
    
    private bool IsTransitionAllowed(GameStates from, GameStates to)
    {
        // TryGetValue makes a from-state without an entry reject every target instead of throwing.
        return allowedTransitions.TryGetValue(from, out var set) && set.Contains(to);
    }

    /// <summary>
    /// Set while the pause menu is open, its settings sub menu included, so leaving either for
    /// Gameplay raises the matching unpause event.
    /// </summary>
    private bool paused;

    /// <summary>
    /// The two checks cannot both match, because the target is either Pause or Gameplay. Example:
    /// Pause then SettingsSubMenu keeps paused set, and SettingsSubMenu then Gameplay raises the
    /// unpause signal. Gameplay then Gameplay with paused unset raises nothing here.
    /// </summary>
    private void FireTransitionEvents(GameStates from, GameStates to)
    {
       if (to == GameStates.Pause)
       {
            paused = true;
            GameEventManager.instance.SwitchedFromSomeWhereToPause();
       }

        if (paused && to == GameStates.Gameplay)
        {
            paused = false;
            GameEventManager.instance.SwitchedFromPauseToGameplay();
        }
    }
    
    
   
    
}
