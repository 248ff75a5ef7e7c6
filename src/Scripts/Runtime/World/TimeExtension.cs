/*
 * Converts between real seconds and in-game hours using the sky's day-cycle length in minutes.
 * With a 24-minute cycle one hour lasts 60 seconds, so 120 seconds map to 2 hours.
 */
namespace _Project.Scripts.Runtime.World
{
    public static class TimeExtension
    {
        public static float GetHoursBySeconds(float seconds)
        {
            float hourDurationInMinutes = EnviroSky.instance.GameTime.cycleLengthInMinutes / 24f;
            
            float minutes = seconds / 60;

            return minutes / hourDurationInMinutes;
        }
        
        public static float GetSecondsByHours(float hours)
        {
            float hourDurationInSeconds = EnviroSky.instance.GameTime.cycleLengthInMinutes / 24f *60;

            return hours * hourDurationInSeconds;
        }
    }
}
