using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Loads the per-level data (enemy pack and dungeon skin of each level scene) from a JSON file in
/// StreamingAssets: { "levels": [ { "sceneName": "...", "enemyPackID": 0, "dungeonSkin": 0 } ] }.
/// </summary>
public class SceneDataHandler : MonoBehaviour
{
    [SerializeField] private string fileName = "LevelData.json";

    private List<LevelInfo> levels = new List<LevelInfo>();

    [Serializable]
    private class LevelData
    {
        public List<LevelInfo> levels = new List<LevelInfo>();
    }

    public void Init()
    {
        levels.Clear();

        string path = Path.Combine(Application.streamingAssetsPath, fileName);
        if (!File.Exists(path))
        {
            Debug.LogWarning("No level data at " + path);
            return;
        }

        LevelData data = JsonConvert.DeserializeObject<LevelData>(File.ReadAllText(path));
        if (data != null && data.levels != null)
        {
            levels = data.levels;
        }
    }

    /// <summary>
    /// The entry of the scene, or null when the file has none for it.
    /// </summary>
    public LevelInfo GetLevelInfo(string sceneName)
    {
        return levels.Find(level => level.sceneName == sceneName);
    }
}
