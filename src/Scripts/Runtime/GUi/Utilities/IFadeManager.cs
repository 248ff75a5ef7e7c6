/*
 * Game service that toggles a fade to a given state over a duration.
 */
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.GUi.Utilities
{
    public interface IFadeManager : IGameService
    {
        void ToggleFadeValue(float duration, bool state);
    }
}
