/*
 * An hour-and-minute value with value equality and zero-padded text output, plus a check for
 * whether a time lies in a range that may wrap past midnight.
 */
using System;
using UnityEngine;

namespace _Project.Scripts.Runtime.Common.Utilites.TimeUtils
{
    [Serializable]
    public struct TimeData : IEquatable<TimeData>
    {
        public int hour;
        public int minute;
        
        public TimeData(int hour, int minute)
        {
            this.hour = hour;
            this.minute = minute;
        }

        public override string ToString()
        {
            // For example, hour 7 and minute 5 print as "07:05".
            return $"{hour:00}:{minute:00}";
        }

        public bool Equals(TimeData other)
        {
            return hour == other.hour && minute == other.minute;
        }

        public override bool Equals(object obj)
        {
            return obj is TimeData other && Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(hour, minute);
        }
    }

    public static class TimeDataExtensions
    {
        public static bool IsTimeInRange(this TimeData currentTime, TimeData startTime, TimeData endTime)
        {
            // A range whose ends are equal matches only that exact minute.
            if (startTime.Equals(endTime))
            {
                return currentTime.Equals(startTime);
            }

            // A start later than the end means the range wraps past midnight, and both ends are
            // inclusive: 22:00 to 06:00 accepts 23:30, 05:59 and 06:00 but not 12:00.
            if (startTime.hour > endTime.hour ||
                (startTime.hour == endTime.hour && startTime.minute > endTime.minute))
            {
                return (currentTime.hour >= startTime.hour &&
                        (currentTime.hour != startTime.hour || currentTime.minute >= startTime.minute)) ||
                       (currentTime.hour < endTime.hour ||
                        (currentTime.hour == endTime.hour && currentTime.minute <= endTime.minute));
            }
            else
            {
                // An ordinary range includes its start and excludes its end, so 09:00 to 17:00
                // accepts 16:59 but not 17:00.
                return (currentTime.hour > startTime.hour ||
                        (currentTime.hour == startTime.hour && currentTime.minute >= startTime.minute)) &&
                       (currentTime.hour < endTime.hour ||
                        (currentTime.hour == endTime.hour && currentTime.minute < endTime.minute));
            }
        }

    }
}
