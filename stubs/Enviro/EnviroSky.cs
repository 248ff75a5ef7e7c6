// Stand-in for the Enviro sky plug-in: EnviroSky, the game clock. Its Update advances GameTime by Time.deltaTime (a full day takes cycleLengthInMinutes real minutes) and lets EnviroSkyMgr raise the night and day events.
using UnityEngine;

public class EnviroSky : MonoBehaviour
{
    private static EnviroSky _instance;

    public EnviroTime GameTime = new EnviroTime();

    private double _secondsCarry;

    static EnviroSky()
    {
        EngineLoop.SceneReset += () => _instance = null;
    }

    /// <summary>The sky of the scene: the one that woke first, else any live one.</summary>
    public static EnviroSky instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<EnviroSky>(true);
            }

            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    private void Update()
    {
        if (GameTime.cycleLengthInMinutes <= 0f)
        {
            return;
        }

        _secondsCarry += Time.deltaTime * 1440.0 / GameTime.cycleLengthInMinutes;
        long whole = (long)System.Math.Floor(_secondsCarry);
        if (whole <= 0)
        {
            return;
        }

        _secondsCarry -= whole;
        AddSeconds(whole);
        NotifyManager();
    }

    /// <summary>Sets the date and time; the clock goes on from the start of that second.</summary>
    public void SetTime(int year, int dayOfYear, int hour, int minute, int seconds)
    {
        GameTime.Years = year;
        GameTime.Days = dayOfYear;
        GameTime.Hours = hour;
        GameTime.Minutes = minute;
        GameTime.Seconds = seconds;
        _secondsCarry = 0.0;
        NotifyManager();
    }

    private void AddSeconds(long seconds)
    {
        long totalSeconds = GameTime.Seconds + seconds;
        long totalMinutes = GameTime.Minutes + totalSeconds / 60;
        long totalHours = GameTime.Hours + totalMinutes / 60;
        long totalDays = GameTime.Days + totalHours / 24;
        GameTime.Seconds = (int)(totalSeconds % 60);
        GameTime.Minutes = (int)(totalMinutes % 60);
        GameTime.Hours = (int)(totalHours % 24);
        while (GameTime.DaysInYear > 0 && totalDays > GameTime.DaysInYear)
        {
            totalDays -= GameTime.DaysInYear;
            GameTime.Years++;
        }

        GameTime.Days = (int)totalDays;
    }

    private static void NotifyManager()
    {
        EnviroSkyMgr manager = EnviroSkyMgr.instance;
        if (manager != null)
        {
            manager.CheckDayNight();
        }
    }
}
