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

        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }

            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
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

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Coroutines.ToArray())
            {
                if (c.Routine == routine)
                {
                    c.Stop();
                }
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Coroutines.ToArray())
            {
                if (c.Routine.GetType().Name.Contains("<" + methodName + ">"))
                {
                    c.Stop();
                }
            }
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
            Timers.Add(new InvokeTimer(methodName, Time.time + time, -1f));
            EngineLoop.AddTimerOwner(this);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Timers.Add(new InvokeTimer(methodName, Time.time + time, repeatRate));
            EngineLoop.AddTimerOwner(this);
        }

        public void CancelInvoke()
        {
            Timers.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            Timers.RemoveAll(t => t.MethodName == methodName);
        }

        public bool IsInvoking()
        {
            return Timers.Count > 0;
        }

        public bool IsInvoking(string methodName)
        {
            return Timers.Exists(t => t.MethodName == methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    internal sealed class InvokeTimer
    {
        public readonly string MethodName;
        public float Due;
        public readonly float Repeat;

        public InvokeTimer(string methodName, float due, float repeat)
        {
            MethodName = methodName;
            Due = due;
            Repeat = repeat;
        }
    }
}
