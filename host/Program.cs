/*
 * Runs the game without an editor: it reads the options, builds the scene, and steps fixed
 * 1/30-second frames for the requested number of seconds. Each scripted action fires once game
 * time reaches its stamp, and only the screen lines that changed since they were last printed are
 * printed. The run ends early when the scene asks to quit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Plays the engine's part: loads the scene, runs frames, carries out the player's scripted actions and prints
    /// what the screen shows whenever it changes.
    /// </summary>
    public static class Program
    {
        private const float FrameTime = 1f / 30f;
        private const string Usage = "usage: host [--seconds N] [--seed N] [--save DIR] [--print-every N] [--act \"T:VERB ARGS\"]...";

        public static int Main(string[] args)
        {
            float seconds = 240f;
            float printEvery = 1f;
            var actions = new List<(float time, string command)>();
            // Options come in flag and value pairs; a lone trailing flag prints the usage through
            // Fail, which returns false and ends the loop, so the run goes on with what was
            // already read.
            for (int i = 0; i + 1 < args.Length || i < args.Length && Fail(); i += 2)
            {
                string value = args[i + 1];
                switch (args[i])
                {
                    case "--seconds":
                        seconds = Number(value);
                        break;
                    case "--seed":
                        UnityEngine.Random.InitState((int)Number(value));
                        break;
                    case "--save":
                        Application.persistentDataPath = value;
                        break;
                    case "--print-every":
                        printEvery = Number(value);
                        break;
                    case "--act":
                        int colon = value.IndexOf(':');
                        // A value of "12.5:click Sleep" queues the command "click Sleep" for game
                        // time 12.5.
                        actions.Add((Number(value.Substring(0, colon)), value.Substring(colon + 1).Trim()));
                        break;
                    default:
                        // Fail always returns false, so an unknown flag prints the usage and exits
                        // with 2.
                        return Fail() ? 0 : 2;
                }
            }

            // Sorting by time lets the while loop below stop at the first action that is still in
            // the future.
            actions.Sort((a, b) => a.time.CompareTo(b.time));
            GameScene scene = GameScene.Build();
            var shown = new Dictionary<string, string>();
            // With the defaults, 240 seconds make 7200 frames, with a print every 30 frames.
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            int framesPerPrint = Mathf.Max(1, Mathf.RoundToInt(printEvery / FrameTime));
            int next = 0;
            for (int frame = 0; frame < frames && !EngineLoop.QuitRequested; frame++)
            {
                while (next < actions.Count && actions[next].time <= Time.time)
                {
                    Console.WriteLine("[" + scene.Clock() + "] > " + actions[next].command);
                    scene.Act(actions[next].command);
                    next++;
                }

                EngineLoop.Frame(FrameTime);
                if (frame % framesPerPrint == 0 || frame == frames - 1)
                {
                    Print(scene, shown);
                }
            }

            Application.Quit();
            EngineLoop.Frame(FrameTime);
            GameScene.Unload();
            return 0;
        }

        private static void Print(GameScene scene, Dictionary<string, string> shown)
        {
            foreach (KeyValuePair<string, string> line in scene.Screen())
            {
                // The shown dictionary outlives each call, so a line is printed only when it is
                // new or when its text differs from the one last printed.
                if (!shown.TryGetValue(line.Key, out string old) || old != line.Value)
                {
                    Console.WriteLine("[" + scene.Clock() + "] " + line.Key + ": " + line.Value);
                    shown[line.Key] = line.Value;
                }
            }
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private static bool Fail()
        {
            Console.Error.WriteLine(Usage);
            return false;
        }
    }
}
