// Stand-in for the Enviro sky plug-in: EnviroSkyMgr, the front of the sky. It sets the clock of EnviroSky, tells night from day by two hour thresholds, and raises OnNightTime/OnDayTime when the clock crosses them.
using System;
using UnityEngine;

public class EnviroSkyMgr : MonoBehaviour
{
    private static EnviroSkyMgr _instance;

    [SerializeField] private float _nightStartHour = 19f;
    [SerializeField] private float _dayStartHour = 6f;

    private bool _nightKnown;
    private bool _wasNight;

    static EnviroSkyMgr()
    {
        EngineLoop.SceneReset += () => _instance = null;
    }

    public event Action OnNightTime;

    public event Action OnDayTime;

    /// <summary>The manager of the scene: the one that woke first, else any live one.</summary>
    public static EnviroSkyMgr instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<EnviroSkyMgr>(true);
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

        _wasNight = IsNight();
        _nightKnown = true;
    }

    public void SetTime(int year, int dayOfYear, int hour, int minute, int seconds)
    {
        EnviroSky.instance.SetTime(year, dayOfYear, hour, minute, seconds);
    }

    public bool IsNight()
    {
        EnviroSky sky = EnviroSky.instance;
        if (sky == null)
        {
            return false;
        }

        EnviroTime time = sky.GameTime;
        float hour = time.Hours + time.Minutes / 60f + time.Seconds / 3600f;
        if (_nightStartHour > _dayStartHour)
        {
            return hour >= _nightStartHour || hour < _dayStartHour;
        }

        return hour >= _nightStartHour && hour < _dayStartHour;
    }

    /// <summary>Raises OnNightTime or OnDayTime if the clock has crossed a threshold since the last check.</summary>
    internal void CheckDayNight()
    {
        bool night = IsNight();
        if (!_nightKnown)
        {
            _nightKnown = true;
            _wasNight = night;
            return;
        }

        if (night == _wasNight)
        {
            return;
        }

        _wasNight = night;
        if (night)
        {
            OnNightTime?.Invoke();
        }
        else
        {
            OnDayTime?.Invoke();
        }
    }
}
