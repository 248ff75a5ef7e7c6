/*
 * Value type for an hours, minutes and seconds time. It is built either from a real duration
 * scaled by a day factor or from clamped components, and it can be normalized to a fraction of a
 * day. The formatting helpers read the time from EnviroSky.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.World
{
    public struct GameTime
    {
        public GameTime(float realtimeDuration, float inGameDayScale)
        {
            // Dividing by the scale gives in-game seconds. For example, 3725 seconds splits into 1
            // h, 2 min and 5 s, and a leftover fraction rounds up, so 4.2 becomes 5.
            float seconds = realtimeDuration / inGameDayScale;
            
            Hours = (int)(seconds / 3600);
            Minutes = (int)((seconds - Hours * 3600) / 60);
            Seconds = Mathf.CeilToInt(seconds - Hours * 3600 - Minutes * 60);
        }
        
        public GameTime(float hours, float minutes, float seconds)
        {
            // Fractions are cut off before clamping, and each field is capped at 24 or 60
            // inclusive.
            Hours = Mathf.Clamp((int)hours, 0, 24);
            Minutes = Mathf.Clamp((int)minutes, 0, 60);
            Seconds = Mathf.Clamp((int)seconds, 0, 60);
        }
        
        public GameTime(int hours, int minutes, int seconds)
        {
            Hours = Mathf.Clamp(hours, 0, 24);
            Minutes = Mathf.Clamp(minutes, 0, 60);
            Seconds = Mathf.Clamp(seconds, 0, 60);
        }

        public readonly int Hours;
        public readonly int Minutes;
        public readonly int Seconds;
        

        public float GetNormalized()
        {
            // Fraction of a 24-hour day: 12:00:00 gives 0.5 and 06:30:00 gives about 0.271.
            return Hours / 24f + Minutes / 1440f + Seconds / 86400f;
        }

        public string GetTimeToString(bool hours, bool minutes, bool seconds)
        {
            EnviroTime time = EnviroSky.instance.GameTime;
            string timeString = string.Empty;

            if (hours)
            {
                timeString += time.Hours.ToString("00");
            }
            if (minutes)
            {
                // A separator is added only when an earlier part was written, so minutes plus
                // seconds yields mm:ss.
                timeString += (hours ? ":" : "") + time.Minutes.ToString("00");
            }
            if (seconds)
            {
                timeString += (hours || minutes ? ":" : "") + time.Seconds.ToString("00");
            }

            return timeString;
        }
        
        public string GetTimeToStringWithSuffixes(bool hours, bool minutes, bool seconds)
        {
            EnviroTime time = EnviroSky.instance.GameTime;
            string timeString = string.Empty;

            // Parts that equal zero are left out, and the result ends with a trailing space.
            if (hours && time.Hours > 0)
            {
                timeString += time.Hours + "h ";
            }
            if (minutes && time.Minutes > 0)
            {
                timeString += time.Minutes + "m ";
            }
            if (seconds && time.Seconds > 0)
            {
                timeString += time.Seconds + "s ";
            }

            return timeString;
        }
        public override string ToString()
        {
            return GetTimeToStringWithSuffixes(true, true, true);
        }

    }
}
