/*
 * Game service that shows a subtitle from a SubtitlesUI prefab.
 */
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.GUi.Subtitles
{
    public interface ISubtitlesManager : IGameService
    {
        void ShowSubtitle(SubtitlesUI subtitlesPrefab);
    }
}
