/*
 * Picks the music for the active scene and switches between its default and combat themes on
 * combat events. Start looks up the scene name in the configured level list, then GameEventManager
 * events drive the switching. The Music category volume is read once and halved while the game is
 * paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelMusicManager : MonoBehaviour
{
    private string defaultMusic = "DefaultTheme";
    private string combatMusic = "CombatTheme";
    private string defaultTheme;
    private float defaultMusicVolume = 1;
    [SerializeField] GameVersionConfig gameVersionConfig;

    /// <summary>
    /// The coroutine waits until the end of the first frame, after every Start of that frame has
    /// run, before it reads the Music volume and subscribes. The captured volume is the base that
    /// GameStateChanged halves and restores.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        defaultMusicVolume = AudioController.GetCategoryVolume("Music");
        GameEventManager.instance.OnCombatStarted += PlayCombatMusic;
        GameEventManager.instance.OnCombatEnd += PlayDefaultMusic;
        GameEventManager.instance.OnStateChanged += GameStateChanged;

        var sceneName = SceneManager.GetActiveScene().name;
        defaultMusic = GetDefaultMusic(sceneName);
        combatMusic = GetCombatMusic(sceneName);

        AudioController.PlayMusic(defaultMusic);
        yield return null;
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnCombatStarted -= PlayCombatMusic;
        GameEventManager.instance.OnCombatEnd -= PlayDefaultMusic;
        GameEventManager.instance.OnStateChanged -= GameStateChanged;
    }

    private void PlayCombatMusic()
    {
        AudioController.PlayMusic(combatMusic);
    }

    private void PlayDefaultMusic()
    {
        AudioController.PlayMusic(defaultMusic);
    }

    /// <summary>
    /// Each change starts from the captured base volume, so values don't compound. For example, 0.8
    /// becomes 0.4 on Pause, and any other state sets it back to 0.8.
    /// </summary>
    private void GameStateChanged(GameStates gameState)
    {
        if (gameState == GameStates.Pause)
        {
            AudioController.SetCategoryVolume("Music", defaultMusicVolume / 2);
        }
        else
        {
            AudioController.SetCategoryVolume("Music", defaultMusicVolume);
        }
    }

    /// <summary>
    /// Returns the default music of the first level whose LevelName() equals the scene name. If no
    /// level matches, it keeps the current field value, which is "DefaultTheme" unless it was
    /// changed.
    /// </summary>
    private string GetDefaultMusic(string _LevelName) {
        foreach (var levelInfos in gameVersionConfig.activeLevelList.Levels) {
            if (levelInfos.LevelName() == _LevelName) {
                return levelInfos.DefaultMusic;
            }
        }
        return defaultMusic;
    }
    
    /// <summary>
    /// Works like GetDefaultMusic but returns CombatMusic, falling back to the current combatMusic
    /// value.
    /// </summary>
    private string GetCombatMusic(string _LevelName) {
        foreach (var levelInfos in gameVersionConfig.activeLevelList.Levels) {
            if (levelInfos.LevelName() == _LevelName) {
                return levelInfos.CombatMusic;
            }
        }
        return combatMusic;
    }

}
