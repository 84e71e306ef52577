// Host: the game's assets that scene files point at (level infos, level list, version config), made once.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class Assets
    {
        public const string Splash = "Splash";
        public const string StartMenu = "StartMenu";
        public const string Intro = "Intro";
        public const string LevelSelect = "LevelSelect";
        public const string FinishScreen = "FinishScreen";
        /// <summary>
        /// Play order: NextStage walks this array, and its last entry becomes the level list's
        /// lastStage.
        /// </summary>
        public static readonly string[] Levels = { "Level1", "Level2", Arena.Scene, Barracks.Scene, MousePlay.Outpost, StoryWalk.Scene, DrinkLab.Scene, Market.Scene, AudioCamArea.Cave, Vault.Scene, Traps.Scene, Dungeon.Scene, Dungeon.Crypt };

        static GameVersionConfig config;
        /// <summary>
        /// One LevelInfos per scene name, so the level list, its start-scene slots and later
        /// lookups all share the same instances.
        /// </summary>
        static readonly Dictionary<string, LevelInfos> infos = new Dictionary<string, LevelInfos>();

        public static LevelInfos Level(string sceneName)
        {
            // The !info test also catches an instance Unity has destroyed, which compares as null;
            // such an entry is made again and replaces the stale one.
            if (!infos.TryGetValue(sceneName, out LevelInfos info) || !info)
            {
                info = ScriptableObject.CreateInstance<LevelInfos>();
                info.name = sceneName;
                info.Set("sceneName", sceneName);
                // Only these two scenes get extra settings: the cave's default music and the
                // barracks' enemy pack.
                if (sceneName == AudioCamArea.Cave) info.Set("defaultMusic", AudioCamArea.CaveMusic);
                if (sceneName == Barracks.Scene) info.Set("enemyPackID", Barracks.EnemyPack);
                infos[sceneName] = info;
            }
            return info;
        }

        public static GameVersionConfig Config
        {
            get
            {
                // Built on first use and kept; each Level call below goes through the cache, so
                // the list holds the same objects that Level returns.
                if (config) return config;
                LevelList list = ScriptableObject.CreateInstance<LevelList>();
                list.name = "LevelList";
                foreach (string level in Levels) list.Levels.Add(Level(level));
                list.intro = Level(Intro);
                list.levelSelect = Level(LevelSelect);
                // The last entry of Levels, Dungeon.Crypt here, is where NextStage sends the
                // player to the finish screen.
                list.lastStage = Level(Levels[Levels.Length - 1]);
                list.finishScreen = Level(FinishScreen);
                list.startMenu = Level(StartMenu);
                config = ScriptableObject.CreateInstance<GameVersionConfig>();
                config.name = "GameVersionConfig";
                config.activeLevelList = list;
                config.gameVersion = "1.0.0";
                return config;
            }
        }

        /// <summary>The stage after this one in the level list; after the last stage (or a scene not in the list) the finish screen.</summary>
        public static LevelInfos NextStage(string sceneName)
        {
            LevelList list = Config.activeLevelList;
            // FindIndex gives -1 when no entry has this name. For "Arena", at index 2, the result
            // is Levels[3], Barracks; for the last entry or an unknown name, it is the finish
            // screen.
            int i = list.Levels.FindIndex(info => info.LevelName() == sceneName);
            return i < 0 || i + 1 >= list.Levels.Count || list.lastStage.LevelName() == sceneName ? list.finishScreen : list.Levels[i + 1];
        }

        /// <summary>Every scene name the level list holds, the start scenes first.</summary>
        public static IEnumerable<string> SceneNames()
        {
            LevelList list = Config.activeLevelList;
            var names = new List<string> { Splash, StartMenu };
            // A name already present is skipped, so each scene appears once, at its first place,
            // after Splash and StartMenu.
            foreach (LevelInfos info in new[] { list.intro, list.levelSelect, list.finishScreen })
                if (!names.Contains(info.LevelName())) names.Add(info.LevelName());
            foreach (LevelInfos info in list.Levels)
                if (!names.Contains(info.LevelName())) names.Add(info.LevelName());
            return names;
        }
    }
}
