/*
 * Turns gameplay events into sound and music requests. Start subscribes a handler to each event,
 * drawn from both GameEventManager.instance and static events on gameplay types, and OnDestroy
 * removes the same handlers. Most handlers ignore their arguments and play a fixed sound ID. A few
 * place the sound at an enemy's position or attach it to an object's transform. Others choose a
 * sound from an enum or a state, or switch the music for freeze and level end.
 */
using System;
using JalveNor.Interactables;
using JalveNor.Lorvatix.Audio;
using UnityEngine;

/// <summary>
/// Should hook up to any Observeable Action in the Project and turn that shit to sound base on 
/// different type of input
/// </summary>
public class SoundObserver : MonoBehaviour
{
    private ToolUserPlayer toolUserPlayer;
    /// <summary>
    /// The subscriptions are made in Start, so GameEventManager.instance must exist by then. Events
    /// from several sources can share a handler: PlayAudioEnum serves animation, effect and target
    /// events, and OnMenuSlide serves both pause transitions.
    /// </summary>
    private void Start()
    {

        GameEventManager.instance.OnCombatEnd += PlayWonJingle;
        GameEventManager.instance.OnHealthAdded += PlayHealthAdded;
        GameEventManager.instance.OnHealthRemoved += PlayHealthRemove;
        GameEventManager.instance.OnVorstellerStarted += PlayVorstellungStarted;
        GameEventManager.instance.OnEnemySpawned += PlayEnemySpawned;
        // Enemy step events use the 2D variant, so footsteps are played without a source
        // transform.
        GameEventManager.instance.OnEnemyMadeAFoodStep += PlayAudioEnum2D;
        GameEventManager.instance.OnEnemyKilled += OnEnemyDied;
        GameEventManager.instance.OnEnemyFalls += OnEnemyFalls;
        GameEventManager.instance.OnSwitchedFromPauseToGameplay += OnMenuSlide;
        GameEventManager.instance.OnSwitchedFromSomeWhereToPause += OnMenuSlide;
        GameEventManager.instance.OnHighlightUiItem += Highlight;
        GameEventManager.instance.OnAudioTriggered += PlayAudioID;
        GameEventManager.instance.OnSetFreeze += FreezeMusic;
     

        InteractablePlatformSwitch.OnSwitchUsed += PlaySwitchSound;
        DrivenMovingGrp.OnPlatformMoved += PlayPlatformMoveSound;
        AnimationAudioEvent.OnSoundEvent += PlayAudioEnum;
        DrivenCrate.OnCrateDestoryed += PlayCrateExplode;
        EffecStrategy.OnEffectStep += PlayAudioEnum;
        ToolUserPlayer.OnStartEquipping += PlayEquiping;
        // observe tool events
        toolUserPlayer = FindObjectOfType<ToolUserPlayer>();
      

        GameEventManager.instance.OnTargetStarted += PlayTargetStarted;
        TargetBase.OnTargetAction += PlayAudioEnum;
        InteractableLootBox.OnChestOpened += PlayOpenChest;
        EffecStrategy.OnEffectFailed += PlayAudioEnum;
        EffecStrategy.OnEffectSuccess += PlayAudioEnum;
        GameEventManager.instance.OnRewind += PlayerRewind;
        PlayerMoveCountDown.OnHeartBeat += PlayInputDone;

        GameEventManager.instance.OnItemCollectFeedbackStarted += PlayCollectFeedbackSound;

        GameEventManager.instance.OnEnemySelectionChanged += OnEnemySelectionChanged;
        GameEventManager.instance.OnNewTargetSelected += OnNewTargetSelected;
        GameEventManager.instance.OnWalkAnticipate += OnWalkAnticipate;
        GameEventManager.instance.OnDoorClosed += PlayDoorClose;
        GameEventManager.instance.OnDoorOpened += PlayDoorOpen;
        GameEventManager.instance.OnTimedBombExploded += PlayTimedBombExplode;
        GameEventManager.instance.OnWalkDirChanged += PlayMoveDirChanged;
        
        GameEventManager.instance.OnFielstateChanged += FieldStateChangefeedback;
        GameEventManager.instance.OnLevelFinished += LevelFinished;

    }



    /// <summary>
    /// Removing the handlers here stops events raised by objects that outlive this observer from
    /// reaching a destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        InteractablePlatformSwitch.OnSwitchUsed -= PlaySwitchSound;
        DrivenMovingGrp.OnPlatformMoved -= PlayPlatformMoveSound;
        AnimationAudioEvent.OnSoundEvent -= PlayAudioEnum;
        DrivenCrate.OnCrateDestoryed -= PlayCrateExplode;
        GameEventManager.instance.OnCombatEnd -= PlayWonJingle;
        GameEventManager.instance.OnHealthAdded -= PlayHealthAdded;
        GameEventManager.instance.OnHealthRemoved -= PlayHealthRemove;
        GameEventManager.instance.OnVorstellerStarted -= PlayVorstellungStarted;
        GameEventManager.instance.OnEnemySpawned -= PlayEnemySpawned;
        GameEventManager.instance.OnEnemyMadeAFoodStep -= PlayAudioEnum2D;
        GameEventManager.instance.OnSwitchedFromPauseToGameplay -= OnMenuSlide;
        GameEventManager.instance.OnSwitchedFromSomeWhereToPause -= OnMenuSlide;
        GameEventManager.instance.OnHighlightUiItem -= Highlight;
        GameEventManager.instance.OnAudioTriggered -= PlayAudioID;
        GameEventManager.instance.OnSetFreeze -= FreezeMusic;
        GameEventManager.instance.OnEnemySelectionChanged -= OnEnemySelectionChanged;
        GameEventManager.instance.OnEnemyKilled -= OnEnemyDied;
        GameEventManager.instance.OnEnemyFalls -= OnEnemyFalls;

        EffecStrategy.OnEffectStep -= PlayAudioEnum;
        ToolUserPlayer.OnStartEquipping -= PlayEquiping;

        GameEventManager.instance.OnTargetStarted -= PlayTargetStarted;
        TargetBase.OnTargetAction -= PlayAudioEnum;

        InteractableLootBox.OnChestOpened -= PlayOpenChest;
        EffecStrategy.OnEffectFailed -= PlayAudioEnum;
        EffecStrategy.OnEffectSuccess -= PlayAudioEnum;
        GameEventManager.instance.OnRewind -= PlayerRewind;
        PlayerMoveCountDown.OnHeartBeat -= PlayInputDone;
        GameEventManager.instance.OnItemCollectFeedbackStarted -= PlayCollectFeedbackSound;
        GameEventManager.instance.OnNewTargetSelected -= OnNewTargetSelected;
        GameEventManager.instance.OnWalkAnticipate -= OnWalkAnticipate;
        GameEventManager.instance.OnDoorClosed -= PlayDoorClose;
        GameEventManager.instance.OnDoorOpened -= PlayDoorOpen;
        GameEventManager.instance.OnTimedBombExploded -= PlayTimedBombExplode;
        GameEventManager.instance.OnWalkDirChanged -= PlayMoveDirChanged;
        GameEventManager.instance.OnFielstateChanged -= FieldStateChangefeedback;
        GameEventManager.instance.OnLevelFinished -= LevelFinished;
    }

    /// <summary>
    /// The death sound comes from the enemy's CustomEntitySounds and is played at the enemy's
    /// position at the moment it dies. An enemy without that component plays no death sound.
    /// </summary>
    private void OnEnemyDied(GameObject Enemy)
    {
        var sounds = Enemy.GetComponent<CustomEntitySounds>();
        if (sounds) {
            AudioController.Play(sounds.DieSound, Enemy.transform.position);
        }
    }    
    
    /// <summary>
    /// Unlike OnEnemyDied, this plays the same "Fall" sound for every enemy, at the enemy's
    /// position.
    /// </summary>
    private void OnEnemyFalls(GameObject Enemy)
    {
            AudioController.Play("Fall", Enemy.transform.position);
    }

    private void OnNewTargetSelected(Vector3Int targetPos) {
        AudioController.Play("NewTargetSelected");
    }

    private void OnEnemySelectionChanged() {
        AudioController.Play("SelectEnemy");
    }

    /// <summary>
    /// Walk anticipation uses the same "NewTargetSelected" sound as selecting a new target.
    /// </summary>
    private void OnWalkAnticipate() {
        AudioController.Play("NewTargetSelected");
    }

    private void OnMenuSlide() {
        AudioController.Play("MenuSlideIn");
    }
    /// <summary>
    /// Both health handlers ignore the player stats. A gain plays "Collect", and a loss goes
    /// through PlayAudioEnum with Punch and no source, so the sound is not positioned.
    /// </summary>
    private void PlayHealthAdded(PlayerStatsData playerStats) {
        AudioController.Play("Collect");
    }

    private void PlayHealthRemove(PlayerStatsData playerStats) {
        PlayAudioEnum(AudioEnums.Punch);
    }
    /// <summary>
    /// Any code can request a sound by ID through GameEventManager's OnAudioTriggered event, and
    /// the ID is passed on unchanged.
    /// </summary>
    private void PlayAudioID(string audioID) {
        AudioController.Play(audioID);
    }
    /// <summary>
    /// The switch and platform sounds pass the object's transform rather than a captured position.
    /// </summary>
    private void PlaySwitchSound(GameObject switchObj) {
        AudioController.Play("Switch", switchObj.transform);
    }
    private void PlayPlatformMoveSound(GameObject platform) {
        AudioController.Play("MovePlatform", platform.transform);
    }

    /// <summary>
    /// The enum member's name becomes the sound ID. With no source transform the sound is played
    /// without a position; otherwise the source's transform is passed along with it.
    /// </summary>
    private void PlayAudioEnum(AudioEnums audioEnum, Transform source = null) {
        if (source == null) {
            AudioController.Play(audioEnum.ToString());
        }
        else {
            AudioController.Play(audioEnum.ToString(), source.transform);
        }
    }    
    
    private void Play3dSound(string audioID, Transform source) {
        AudioController.Play(audioID, source);
    }

    /// <summary>
    /// Takes a single enum argument and never passes a transform.
    /// </summary>
    private void PlayAudioEnum2D(AudioEnums audioEnum)
    {
        AudioController.Play(audioEnum.ToString());
    }

    /// <summary>
    /// A change of walk direction plays the same "Heartbeat" sound as PlayInputDone.
    /// </summary>
    private void PlayMoveDirChanged(Vector3 dir)
    {
        AudioController.Play("Heartbeat");
    }

    private void PlayCrateExplode(GameObject crate) {
        AudioController.Play("CrateExplode");
    }

    private void PlayCombatMusic()
    {
        AudioController.PlayMusic("CombatTheme");
    }

    private void PlayLevelMusic()
    {
        AudioController.PlayMusic("Atmo_Cave");
    }

    /// <summary>
    /// When freezing starts, "Freeze" music is requested only if it isn't already playing, so
    /// repeated freeze events don't restart it. When freezing ends, the music switches to
    /// "Atmo_Cave" through PlayLevelMusic.
    /// </summary>
    private void FreezeMusic(bool freeze) {
        if (freeze) {
            if (!AudioController.IsPlaying("Freeze")) {
                AudioController.PlayMusic("Freeze");
            }
        }
        else {
            PlayLevelMusic();
        }
    }

    /// <summary>
    /// A finished level switches the music to "Endscreen".
    /// </summary>
    void LevelFinished()
    {
        AudioController.PlayMusic("Endscreen");
    }

    private void PlayTargetStarted() {
        AudioController.Play("TargetStarted");
    }    
    
    /// <summary>
    /// The drink setup argument is ignored, and starting to equip plays "Drop".
    /// </summary>
    private void PlayEquiping(DrinkSetupUi drinkSetup) {
        AudioController.Play("Drop");
    }

    private void PlayVorstellungStarted() {
        AudioController.Play("EnemyAppear");
    }

    private void PlayWonJingle() {
        AudioController.Play("Won");
    }
    
    private void PlayOpenChest() {
        AudioController.Play("OpneChest");
    }
    
    private void PlayerRewind() {
        AudioController.Play("Rewind");
    }
    
    /// <summary>
    /// Each heartbeat from PlayerMoveCountDown plays "Heartbeat".
    /// </summary>
    private void PlayInputDone() {
        AudioController.Play("Heartbeat");
    }    
    
    private void PlayEnemySpawned(GameObject gameObject) {
        AudioController.Play("EnemySpawn");
    }

    private void Highlight() {
        AudioController.Play("ButtonClick");
    }  
    
    private void PlayCollectFeedbackSound() {
        AudioController.Play("CollectFeedback");
    }

    /// <summary>
    /// Only stone doors have sounds; every other DoorTypes value plays nothing, for both opening
    /// and closing.
    /// </summary>
    private void PlayDoorOpen(DoorTypes doorType)
    {
        if (doorType == DoorTypes.STONE)
        {
            AudioController.Play("DoorStoneOpen");
        }
    }

    private void PlayDoorClose(DoorTypes doorType)
    {
        if (doorType == DoorTypes.STONE)
        {
            AudioController.Play("DoorStoneClose");
        }
    }


    private void PlayTimedBombExplode() {
        AudioController.Play("TimedBombExplode");
    }

    /// <summary>
    /// Only the Danger field state plays a sound, and other states are silent.
    /// </summary>
    private void FieldStateChangefeedback(FieldStates fieldState) {
        if (fieldState == FieldStates.Danger)
        {
            AudioController.Play("Danger");
        }
    }
}
