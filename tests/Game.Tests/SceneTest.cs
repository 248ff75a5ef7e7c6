using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.EnemySystem;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.TrafficSystem.CharacterControllers;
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
            UnityEngine.Random.InitState(1);
            Scene = GameScene.Build();
        }

        protected GameScene Scene { get; private set; }

        protected string SaveFolder { get; }

        protected static int Money => ServiceLocator.Get<ICurrencyManager>().GetCurrencyAmount();

        protected static void Run(float seconds)
        {
            EngineLoop.Run(seconds, Frame);
        }

        /// <summary>Runs frames until the condition holds, failing the test if it doesn't within the time given.</summary>
        protected static void RunUntil(Func<bool> done, float maxSeconds)
        {
            for (float t = 0f; t < maxSeconds && !done(); t += Frame)
            {
                EngineLoop.Frame(Frame);
            }

            Assert.True(done(), "still waiting after " + maxSeconds + " s");
        }

        /// <summary>Clicks the open computer's tab button of the page and lets the page start.</summary>
        protected void OpenPage(string page)
        {
            Scene.Act("click ComputerUI/Screen/Menu/" + page);
            EngineLoop.Frame(Frame);
        }

        /// <summary>Leaves only the given enemy in the fabric, and waits for it to come.</summary>
        protected void SpawnOnly(BasicEnemy prefab)
        {
            SceneTools.Set(Scene.EnemiesFabric, "_enemies", new List<BasicEnemy> { prefab });
            RunUntil(() => UnityEngine.Object.FindObjectsOfType<BasicEnemy>().Length > 0, 210f);
        }

        /// <summary>A walker of the game's own kind, with a body, standing at the place.</summary>
        protected static GameObject NewVisitor(Vector3 position)
        {
            var visitor = new GameObject("Visitor");
            visitor.transform.position = position;
            visitor.AddComponent<CapsuleCollider>();
            visitor.AddComponent<Rigidbody>().isKinematic = true;
            visitor.AddComponent<CharacterElement>();
            return visitor;
        }

        /// <summary>The text of one line of the screen, as the host prints it.</summary>
        protected string Shown(string line)
        {
            return Scene.Screen().First(x => x.Key == line).Value;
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
