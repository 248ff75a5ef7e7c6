using _Project.Scripts.Runtime.Common.Utilites.TimeUtils;
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.World
{
    /// <summary>
    /// The game's clock: the time of day as a GameTime and as an hour and minute.
    /// </summary>
    public interface ITimeManager : IGameService
    {
        GameTime GetGameTime();
        TimeData GetTimeData();
    }
}
