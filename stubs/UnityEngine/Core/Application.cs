// Stand-in for UnityEngine.Application (Unity engine). persistentDataPath is the folder named by the
// environment variable PERSISTENT_DATA_PATH (tests point it elsewhere), else ~/.local/share/dungeon-game.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "dungeon-game");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static bool isPlaying => true;

        public static void Quit() => Quit(0);
        public static void Quit(int exitCode)
        {
            // The exit code is ignored and the process goes on, unlike Unity: this only sets
            // QuitRequested, which Frames and RunSeconds check.
            Engine.QuitRequested = true;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }
}
