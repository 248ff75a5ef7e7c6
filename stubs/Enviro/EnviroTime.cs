// Stand-in for the Enviro sky plug-in: EnviroTime, the game clock's date and time and the real length of a full day.
using System;

[Serializable]
public class EnviroTime
{
    public int Seconds;
    public int Minutes;
    public int Hours = 12;
    public int Days = 1;
    public int Years = 1;
    public int DaysInYear = 365;

    /// <summary>Real minutes for a full 24-hour day; zero or less stops the clock.</summary>
    public float cycleLengthInMinutes = 24f;
}
