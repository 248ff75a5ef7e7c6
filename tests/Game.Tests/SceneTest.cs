using System;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Builds the host's scene for each test and tears it down after.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected const float Frame = 1f / 30f;

        protected SceneTest()
        {
            Scene = GameScene.Build();
        }

        protected GameScene Scene { get; }

        protected static void Run(float seconds)
        {
            EngineLoop.Run(seconds, Frame);
        }

        public void Dispose()
        {
            GameScene.Unload();
        }
    }
}
