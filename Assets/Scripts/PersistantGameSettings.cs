using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's options: cam shake (CamShake reads it), the difficulty and whether switching the
/// drink while targeting costs the step (both handed to GameSettings, which the game reads). They
/// are kept in persistentDataPath/Settings.json, so they hold over a restart, and the settings
/// menu's toggles show and change them. Must be awake before CamShake.Start.
/// </summary>
public class PersistantGameSettings : MonoBehaviour
{
    public static PersistantGameSettings instance;

    public Action<bool> OnCamShakeChanged;

    [SerializeField]
    private bool camShake = true;
    [SerializeField]
    private GameSettings.Difficulty difficulty;
    [SerializeField]
    private bool changeToolCostStep;

    [SerializeField]
    private Toggle camShakeToggle;
    [SerializeField]
    private Toggle hardDifficultyToggle;
    [SerializeField]
    private Toggle changeToolCostStepToggle;

    private const string settingsFile = "Settings.json";

    [Serializable]
    private class SavedValues
    {
        public bool camShake;
        public GameSettings.Difficulty difficulty;
        public bool changeToolCostStep;
    }

    private void Awake()
    {
        instance = this;
        Load();
        GameSettings.difficulty = difficulty;
        GameSettings.changeToolCostStep = changeToolCostStep;

        // The toggles show the loaded values before they listen, so showing them saves nothing.
        camShakeToggle.isOn = camShake;
        hardDifficultyToggle.isOn = difficulty == GameSettings.Difficulty.Hard;
        changeToolCostStepToggle.isOn = changeToolCostStep;
        camShakeToggle.onValueChanged.AddListener(SetCamShake);
        hardDifficultyToggle.onValueChanged.AddListener(SetHardDifficulty);
        changeToolCostStepToggle.onValueChanged.AddListener(SetChangeToolCostStep);
    }

    private void OnDestroy()
    {
        camShakeToggle.onValueChanged.RemoveListener(SetCamShake);
        hardDifficultyToggle.onValueChanged.RemoveListener(SetHardDifficulty);
        changeToolCostStepToggle.onValueChanged.RemoveListener(SetChangeToolCostStep);
    }

    public bool GetCamShake()
    {
        return camShake;
    }

    public void SetCamShake(bool active)
    {
        camShake = active;
        Save();
        OnCamShakeChanged?.Invoke(active);
    }

    public void SetHardDifficulty(bool hard)
    {
        difficulty = hard ? GameSettings.Difficulty.Hard : GameSettings.Difficulty.Normal;
        GameSettings.difficulty = difficulty;
        Save();
    }

    public void SetChangeToolCostStep(bool costsStep)
    {
        changeToolCostStep = costsStep;
        GameSettings.changeToolCostStep = costsStep;
        Save();
    }

    private string GetPath()
    {
        return Path.Combine(Application.persistentDataPath, settingsFile);
    }

    /// <summary>
    /// Without a settings file the values set in the scene stay.
    /// </summary>
    private void Load()
    {
        if (!File.Exists(GetPath()))
        {
            return;
        }

        SavedValues saved = JsonConvert.DeserializeObject<SavedValues>(File.ReadAllText(GetPath()));
        camShake = saved.camShake;
        difficulty = saved.difficulty;
        changeToolCostStep = saved.changeToolCostStep;
    }

    private void Save()
    {
        SavedValues values = new SavedValues { camShake = camShake, difficulty = difficulty, changeToolCostStep = changeToolCostStep };
        File.WriteAllText(GetPath(), JsonConvert.SerializeObject(values));
    }
}
