using System.Collections.Generic;
using RenvaVo.InputSystem;
using Xunit;

namespace Game.Tests
{
    public class InputTests : SceneTest
    {
        [Fact]
        public void EscapeRunsOnlyTheNewestCallbackAndAPoppedOneNoLonger()
        {
            var calls = new List<string>();
            void Older() => calls.Add("older");
            void Newer() => calls.Add("newer");
            InputManager.PushEscapeCallback(Older);
            InputManager.PushEscapeCallback(Newer);

            PressEscape();
            Assert.Equal(new[] { "newer" }, calls);

            InputManager.PopEscapeCallback(Newer);
            PressEscape();
            Assert.Equal(new[] { "newer", "older" }, calls);
        }

        private void PressEscape()
        {
            Scene.EscapeAction.Press();
            Run(Frame);
            Scene.EscapeAction.Release();
            Run(Frame);
        }
    }
}
