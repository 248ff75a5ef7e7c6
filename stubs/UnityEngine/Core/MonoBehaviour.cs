// Stand-in for the Unity engine: MonoBehaviour, the base of the game's scripts (messages, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool Awoken;
        [NonSerialized] internal bool Started;
        [NonSerialized] internal bool StartQueued;
        [NonSerialized] internal bool Enabled;
        [NonSerialized] internal readonly List<Coroutine> Coroutines = new List<Coroutine>();
        [NonSerialized] internal readonly List<InvokeTimer> Timers = new List<InvokeTimer>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }

            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("StartCoroutine: " + name + " is inactive");
                return null;
            }

            var coroutine = new Coroutine(this, routine);
            Coroutines.Add(coroutine);
            EngineLoop.AddCoroutine(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine?.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Coroutines.ToArray())
            {
                c.Stop();
            }
        }

        public void Invoke(string methodName, float time)
        {
            Timers.Add(new InvokeTimer(methodName, Time.time + time));
            EngineLoop.AddTimerOwner(this);
        }

        public void CancelInvoke()
        {
            Timers.Clear();
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    internal sealed class InvokeTimer
    {
        public readonly string MethodName;
        public readonly float Due;

        public InvokeTimer(string methodName, float due)
        {
            MethodName = methodName;
            Due = due;
        }
    }
}
