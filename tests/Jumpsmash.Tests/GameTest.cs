using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Jumpsmash.Tests
{
    /// <summary>
    /// Base of the tests that run the game: each starts on the engine stand-in with the game's
    /// Resources, the host's builders and a new data folder, as the host does.
    /// </summary>
    [Collection("Engine")]
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataPath;
        protected readonly List<string> Loaded = new List<string>();

        protected GameTest()
        {
            // A new folder per test, so saved data never passes from one test to the next.
            DataPath = Path.Combine(Path.GetTempPath(), "jumpsmash-test-" + Guid.NewGuid().ToString("N"));
            Driver.Setup(DataPath);
            // Removed in Dispose. The engine is static and would otherwise keep calling finished
            // tests.
            Engine.SceneLoaded += OnSceneLoaded;
        }

        private void OnSceneLoaded(string name)
        {
            Loaded.Add(name);
        }

        public void Dispose()
        {
            Engine.SceneLoaded -= OnSceneLoaded;
            // An engine error logged during the test fails it here, before Reset clears them.
            Assert.Empty(Engine.Errors);
            Engine.Reset();
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        }

        /// <summary>Runs frames until the scene is loaded (at most the given game seconds).</summary>
        protected void RunUntilLoaded(string scene, float seconds = 30f)
        {
            // seconds / FrameTime is the step cap. For example, 30 s at a FrameTime of 1/60 gives
            // 1800 steps.
            for (int i = 0; i < seconds / Engine.FrameTime && Application.loadedLevelName != scene; i++) Engine.Step();
            Assert.Equal(scene, Application.loadedLevelName);
        }

        /// <summary>Starts the game from the splash and runs it to the main menu.</summary>
        protected void StartToMenu()
        {
            Engine.LoadScene("StartScene");
            RunUntilLoaded("MainMenu");
        }
    }
}
