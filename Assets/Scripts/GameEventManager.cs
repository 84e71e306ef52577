/*
 * Acts as a central message hub: every game signal is a public Action field, and each has a
 * matching method that raises it. Raisers call the method, and listeners attach in Start and
 * detach in OnDestroy through the static instance. StateManager, for example, raises StateChanged
 * after each accepted transition, and several UI scripts react to it. The only state the hub holds
 * itself is whether combat is running, which lets a player death also raise a combat-specific
 * signal.
 */
using System;
using JalveNor.Types;
using UnityEngine;

public class GameEventManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first GameEventManager whose Awake runs; later instances leave it as it is. Other
    /// scripts dereference it in Start and OnDestroy, so it must be assigned before their Start
    /// runs.
    /// </summary>
    public static GameEventManager instance;
    /// <summary>
    /// These channels are public delegate fields, not C# events. Listeners must attach with += and
    /// detach with -=, because assigning with = replaces every handler already attached.
    /// </summary>
    public Action OnSwitchUsed;
    public Action OnCombatStarted;
    public Action OnCombatEnd;
    public Action<int> OnEnemyStatsLabelWasClicked;
    public Action<GameObject> OnEnemySpawned;
    public Action<GameObject> OnBulletSpawned;
    public Action<GameObject> OnBulletRemoved;
    /// <summary>
    /// LevelStatsObserver counts each raise of this signal as one kill.
    /// </summary>
    public Action<GameObject> OnEnemyKilled;
    public Action<GameObject> OnEnemyFalls;
    public Action<GameObject> OnEnemyWasHit;
    public Action<PlayerStatsData> OnHealthAdded;
    public Action<Vector3> OnPlayerSwitchedRoom;
    public Action OnHealthAddFailed;
    public Action<PlayerStatsData> OnHealthRemoved;
    public Action<int> OnMoneyChanged;
    public Action<int> OnXPRemoved;
    public Action<int> OnXPAdded;
    public Action OnVorstellerStarted;
    /// <summary>
    /// LevelStatsObserver counts each raise of this signal as one death, whatever the killer
    /// argument is.
    /// </summary>
    public Action<GameObject, GameObject> OnPlayerDied;
    /// <summary>
    /// StateManager raises this with the new state after each transition it accepts.
    /// HideDuringState, LevelStatsDisplay, ToggleCanvasOnStateChange and UiFocusController switch
    /// canvases, stats or focus on it.
    /// </summary>
    public Action<GameStates> OnStateChanged;
    public Action OnSwitchedFromPauseToGameplay;
    public Action OnSwitchedFromSomeWhereToPause;
    public Action OnRewind;
    public Action<GameObject> OnPlayerFalls;
    public Action OnWorldFinished;
    public Action<AudioEnums> OnEnemyMadeAFoodStep;
    public Action OnHighlightUiItem;
    public Action OnNewDrinkSelected;
    public Action OnItemCollectFeedbackStarted;
    public Action OnWalkAnticipate;
    public Action<string> OnInstantEffect;
    public Action<string> OnAudioTriggered;
    public Action OnPlayerMadeStep;
    public Action OnPlayerBagIsNowAwailable;
    public Action OnNewUpgradeAdded;
    public Action<bool> OnSetFreeze;
    public Action<bool> OnShowEnemyInfosPressed;
    public Action<PlayerStatsData, GameObject> OnPlayerSpawned;
    public Action OnDiedDuringCombat;
    /// <summary>
    /// True between CombatStart and CombatEnd, and false before any combat. PlayerDied reads it to
    /// decide whether OnDiedDuringCombat also fires.
    /// </summary>
    private bool combatIsGoingOn = false;
    public Action OnCloseWindowPressed;
    public Action OnEnemySelectionChanged;
    public Action<Vector3Int> OnNewTargetSelected;
    public Action OnTargetStarted;
    public Action OnTargetFinished;
    public Action<Vector3Int> OnNewTroopsWhereSent;
    public Action<DoorTypes> OnDoorOpened;
    public Action<DoorTypes> OnDoorClosed;
    public Action OnTimedBombExploded;
    public Action<PlayerStates> OnPlayerStateChanged;
    public Action<Vector3> OnWalkDirChanged;
    public Action<FieldStates> OnFielstateChanged;
    public Action OnLevelFinished;
    public Action<string> OnHintTriggered;
    public Action<int> OnPlayerGotHurt;
    public Action OnPlayerIsInDanger;

    /// <summary>
    /// Guarded so a second manager waking later cannot replace the one listeners already attached
    /// to.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void HealthAdded(PlayerStatsData statsData)
    {
        // The ?. call turns raising with no listeners into a no-op. Every raiser in this class
        // uses the same pattern, so calling any of them early or late never throws for lack of
        // listeners.
        OnHealthAdded?.Invoke(statsData);
    }
    
    public void HealthAddeFailed()
    {
        OnHealthAddFailed?.Invoke();
    }
    
    public void HealthRemoved(PlayerStatsData statsData)
    {
       OnHealthRemoved?.Invoke(statsData);
    }

    public void MoneyChanged(int money)
    {
        OnMoneyChanged?.Invoke(money);
    }
    public void XPRemoved(int xp)
    {
        OnXPRemoved?.Invoke(xp);
    }
    public void XPAdded(int xp)
    {
        OnXPAdded?.Invoke(xp);
    }
    public void BagIsNowAwailable()
    {
        OnPlayerBagIsNowAwailable?.Invoke();
    }

    public void ShowEnemyInfos(bool input)
    {
        OnShowEnemyInfosPressed?.Invoke(input);
    }

    public void NewEnemySlected(GameObject enemy)
    {
        OnEnemySelectionChanged?.Invoke();
    }

    /// <summary>
    /// OnPlayerDied always fires first. OnDiedDuringCombat follows only while the combat flag is
    /// set. For example, CombatStart then PlayerDied raises both signals, while PlayerDied after
    /// CombatEnd raises only OnPlayerDied.
    /// </summary>
    public void PlayerDied(GameObject player, GameObject killer)
    {
        OnPlayerDied?.Invoke(player,killer); 
        
        if(!combatIsGoingOn)
            return;
        OnDiedDuringCombat?.Invoke();
    }

    public void PlayerFalls(GameObject player)
    {
        OnPlayerFalls?.Invoke(player); 
    }

    public void PlayerSwitchedRoom(Vector3 newPlayerPos)
    {
        OnPlayerSwitchedRoom?.Invoke(newPlayerPos);
    }
    public void PlayerStateChanged(PlayerStates state)
    {
        OnPlayerStateChanged?.Invoke(state);
    }

    public void PlayerIsInDanger()
    {
        OnPlayerIsInDanger?.Invoke();
    }

    public void ChangedWalkDir(Vector3 walkDir)
    {
        OnWalkDirChanged?.Invoke(walkDir);
    }

    public void FieldStateChanged(FieldStates fieldState)
    {
        OnFielstateChanged?.Invoke(fieldState);
    }
    
    public void EnemySpawned(GameObject enemy)
    { 
        OnEnemySpawned?.Invoke(enemy);
    }

    public void EnemyMadeAFoodSteo(AudioEnums stepEnum)
    {
        OnEnemyMadeAFoodStep?.Invoke(stepEnum);
    }

    /// <summary>
    /// The flag is set before listeners run, so a death raised from inside an OnCombatStarted
    /// handler already counts as during combat.
    /// </summary>
    public void CombatStart()
    {
        combatIsGoingOn = true;
        OnCombatStarted?.Invoke();
    }
    
    public void CombatEnd()
    {
        // The flag is cleared before OnCombatEnd handlers run, so a death raised from one of them
        // no longer fires OnDiedDuringCombat.
        combatIsGoingOn = false;
        OnCombatEnd?.Invoke();
    }
    public void NewTroopsWhereSent(Vector3Int troopPos)
    {
        OnNewTroopsWhereSent?.Invoke(troopPos);
    }
    public void VorstellerStarted()
    {
        OnVorstellerStarted?.Invoke();
    }

    /// <summary>
    /// StateManager calls this last in ChangeState, after the pause and unpause signals for the
    /// same transition.
    /// </summary>
    public void StateChanged(GameStates newState)
    {
        OnStateChanged?.Invoke(newState);
    }

    /// <summary>
    /// StateManager calls this when a paused session reaches Gameplay, after going through Pause
    /// and optionally the settings sub menu.
    /// </summary>
    public void SwitchedFromPauseToGameplay()
    {
        OnSwitchedFromPauseToGameplay?.Invoke();
    }  
    /// <summary>
    /// StateManager calls this on every transition into Pause, including returning to Pause from
    /// the settings sub menu.
    /// </summary>
    public void SwitchedFromSomeWhereToPause()
    {
        OnSwitchedFromSomeWhereToPause?.Invoke();
    }
    public void WorldFinished()
    {
        OnWorldFinished?.Invoke();
    }
    public void FreezeSet(bool freeze)
    {
        OnSetFreeze?.Invoke(freeze);
    }
    public void Rewind()
    {
        OnRewind?.Invoke();
    }

    public void DoorClosed(DoorTypes doorType)
    {
        OnDoorClosed?.Invoke(doorType);
    }
    
    public void DoorOpened(DoorTypes doorType)
    {
        OnDoorOpened?.Invoke(doorType);
    }

    public void TimedBombExploded()
    {
        OnTimedBombExploded?.Invoke();
    }

    public void LevelFinished()
    {
        OnLevelFinished?.Invoke();
    }
    
    public void EnemyFalls(GameObject enemy)
    {
        OnEnemyFalls?.Invoke(enemy);
    }
    
    public void KilledEnemy(GameObject enemy)
    {
        OnEnemyKilled?.Invoke(enemy);
    }

    public void BulletSpawned(GameObject bullet)
    {
           OnBulletSpawned?.Invoke(bullet);
    }
    
    public void BulletRemoved(GameObject bullet)
    {
        OnBulletRemoved?.Invoke(bullet);
    }
    
    public void HighLightUiItem()
    {
        OnHighlightUiItem?.Invoke();
    }

    public void AnticipateWalk()
    {
        OnWalkAnticipate?.Invoke();
    }
    
    public void TargetStarted()
    {
        OnTargetStarted?.Invoke();
    }
    
    public void TargetFinished()
    {
        OnTargetFinished?.Invoke();
    }
    
    public void PlayerMadeAStep()
    {
        OnPlayerMadeStep?.Invoke();
    }

    public void PlayerSpawned(PlayerStatsData statsData, GameObject player)
    {
        OnPlayerSpawned?.Invoke(statsData, player);
    }
    public void NewDrinkSelected()
    {
        OnNewDrinkSelected?.Invoke();
    }

    public void NewUpgradeAdded()
    {
        OnNewUpgradeAdded?.Invoke();
    }

    public void ItemCollectedFeedbackStarted()
    {
        OnItemCollectFeedbackStarted?.Invoke();
    }

    public void NewTargetSelected(Vector3Int position)
    {
        OnNewTargetSelected?.Invoke(position);
    }

    public void EnemyStatsLabelWasClicked(int labelID)
    {
        OnEnemyStatsLabelWasClicked?.Invoke(labelID);
    }


    
    public void PlayerGotHurt(int currentHealth)
    {
        OnPlayerGotHurt?.Invoke(currentHealth);
    }
    
    public void DoInstantEffect(string description)
    {
        OnInstantEffect?.Invoke(description);
    }
    
    public void SoundWasTriggerd(string audioID)
    {
        OnAudioTriggered?.Invoke(audioID);
    }

    public void TriggerHint(string hintText)
    {
        OnHintTriggered?.Invoke(hintText);
    }
}
