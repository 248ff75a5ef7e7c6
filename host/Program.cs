using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Plays the engine's part: loads the scene, runs frames and prints what the screen shows.
    /// </summary>
    public static class Program
    {
        private const float FrameTime = 1f / 30f;

        public static int Main(string[] args)
        {
            float seconds = 10f;
            float printEvery = 1f;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--seconds":
                        seconds = float.Parse(value, CultureInfo.InvariantCulture);
                        i++;
                        break;
                    case "--seed":
                        UnityEngine.Random.InitState(int.Parse(value, CultureInfo.InvariantCulture));
                        i++;
                        break;
                    case "--save":
                        Application.persistentDataPath = value;
                        i++;
                        break;
                    case "--print-every":
                        printEvery = float.Parse(value, CultureInfo.InvariantCulture);
                        i++;
                        break;
                    default:
                        Console.Error.WriteLine("usage: host [--seconds N] [--seed N] [--save DIR] [--print-every N]");
                        return 2;
                }
            }

            GameScene scene = GameScene.Build();
            string lastHud = null;
            string lastHour = null;
            bool? lastNight = null;
            for (float t = 0f; t < seconds && !EngineLoop.QuitRequested; t += printEvery)
            {
                EngineLoop.Run(printEvery, FrameTime);
                string stamp = "[" + scene.Clock() + "] ";
                string hour = scene.Clock().Substring(0, scene.Clock().IndexOf(':'));
                if (hour != lastHour)
                {
                    Console.WriteLine(stamp + "clock");
                    lastHour = hour;
                }

                if (lastNight != scene.NightLights.activeSelf)
                {
                    Console.WriteLine(stamp + (scene.NightLights.activeSelf ? "night falls: the night lights go on" : "day breaks: the night lights go off"));
                    lastNight = scene.NightLights.activeSelf;
                }

                string hud = scene.Hud();
                if (hud != lastHud)
                {
                    Console.WriteLine(stamp + hud);
                    lastHud = hud;
                }
            }

            Application.Quit();
            EngineLoop.Frame(FrameTime);
            GameScene.Unload();
            return 0;
        }
    }
}
