/*
 * Saves and restores the EnviroSky in-game clock as one GameTime struct packed into a
 * single-element array. SaveMembers copies seconds through years from the sky's game time;
 * LoadMembers reads element zero back and applies it through the sky manager.
 */
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.World
{
    public class EnviroTimeSaver : MonoBehaviour, ISaveableComponent
    {
        [System.Serializable]
        public struct GameTime
        {
            public int Seconds;
            public int Minutes;
            public int Hours;
            public int Day;
            public int Year;
        }

        private GameTime _gameTime;
        public void LoadMembers(object[] members)
        {
            // Expects the array shape written by SaveMembers, with the GameTime at index zero.
            _gameTime = (GameTime)members[0];
            EnviroSkyMgr.instance.SetTime(_gameTime.Year, _gameTime.Day, _gameTime.Hours, _gameTime.Minutes, _gameTime.Seconds);
        }

        public object[] SaveMembers()
        {
            _gameTime.Seconds = EnviroSky.instance.GameTime.Seconds;
            _gameTime.Minutes = EnviroSky.instance.GameTime.Minutes;
            _gameTime.Hours = EnviroSky.instance.GameTime.Hours;
            _gameTime.Day = EnviroSky.instance.GameTime.Days;
            _gameTime.Year = EnviroSky.instance.GameTime.Years;

            return new object[] { _gameTime };
        }
    }
}
