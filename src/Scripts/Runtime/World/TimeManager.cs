using _Project.Scripts.Runtime.Common.Utilites.TimeUtils;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.World
{
    /// <summary>
    /// The scene's clock, read from the sky: the time of day as a GameTime and as an hour and minute.
    /// </summary>
    public class TimeManager : MonoBehaviour, ITimeManager, IGameService
    {
        public GameTime GetGameTime()
        {
            EnviroTime time = EnviroSky.instance.GameTime;
            return new GameTime(time.Hours, time.Minutes, time.Seconds);
        }

        public TimeData GetTimeData()
        {
            EnviroTime time = EnviroSky.instance.GameTime;
            return new TimeData(time.Hours, time.Minutes);
        }
    }
}
