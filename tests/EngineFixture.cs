// Tests share the engine's static state, so they run one at a time; each starts a fresh player with its own
// persistentDataPath.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class EngineTest : IDisposable
    {
        protected readonly string dataPath;

        protected EngineTest()
        {
            dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataPath);
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
            Debug.Quiet = true;
            Engine.Reset();
            Host.Scenes.RegisterAll();
        }

        public void Dispose()
        {
            Engine.Reset();
            try { Directory.Delete(dataPath, true); } catch (IOException) { }
        }
    }
}
