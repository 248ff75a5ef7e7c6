using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Builds the host's scene for each test, with a save folder of its own, and tears it down after.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected const float Frame = 1f / 30f;

        protected SceneTest()
        {
            SaveFolder = Path.Combine(Path.GetTempPath(), "parking-test-" + Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = SaveFolder;
            PlayerPrefs.DeleteAll();
            UnityEngine.Random.InitState(1);
            Scene = GameScene.Build();
        }

        protected GameScene Scene { get; private set; }

        protected string SaveFolder { get; }

        protected static void Run(float seconds)
        {
            EngineLoop.Run(seconds, Frame);
        }

        /// <summary>Quits the game, as the player would, and starts it again with the same save folder.</summary>
        protected void QuitAndStartAgain()
        {
            Application.Quit();
            EngineLoop.Frame(Frame);
            StartAgain();
        }

        /// <summary>Tears the scene down and builds it again, without quitting first.</summary>
        protected void StartAgain()
        {
            GameScene.Unload();
            Scene = GameScene.Build();
        }

        public void Dispose()
        {
            GameScene.Unload();
            if (Directory.Exists(SaveFolder))
            {
                Directory.Delete(SaveFolder, true);
            }
        }
    }
}
