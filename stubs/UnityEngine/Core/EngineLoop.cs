// Stand-in for the Unity engine: the player loop. The host and the tests run frames and tear the scene down through it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> PendingStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<MonoBehaviour> TimerOwners = new List<MonoBehaviour>();
        private static readonly List<(Object target, float due)> DestroyQueue = new List<(Object, float)>();
        private static float _fixedAccumulator;
        private static bool _loadedPending = true;

        /// <summary>Raised once a fixed step has run, after FixedUpdate: physics hooks in here.</summary>
        public static event Action FixedStepDone;

        /// <summary>Raised when the scene is torn down, after every object is destroyed: stand-ins reset their state here.</summary>
        public static event Action SceneReset;

        public static bool QuitRequested { get; internal set; }

        /// <summary>Whether behaviours enabled since the last frame began still wait for their Start.</summary>
        public static bool StartsPending => PendingStart.Count > 0;

        internal static bool Loading { get; private set; }

        /// <summary>
        /// Loads a scene as Unity does: the objects that the build makes wake together once it is done, every Awake
        /// and OnEnable sorted by the scripts' DefaultExecutionOrder.
        /// </summary>
        public static void LoadScene(Action build)
        {
            PlayerPrefs.Read();
            Loading = true;
            try
            {
                build();
            }
            finally
            {
                Loading = false;
            }

            var batch = new List<MonoBehaviour>();
            foreach (GameObject go in Objects.ToArray())
            {
                if (go.transform.parent == null && go.activeInHierarchy)
                {
                    go.GetComponentsInChildren(false, batch);
                    foreach (MonoBehaviour mb in batch.ToArray())
                    {
                        AwakeOrder.Add(mb);
                    }
                }
            }

            MonoBehaviour[] sorted = AwakeOrder.OrderBy(ExecutionOrder).ToArray();
            AwakeOrder.Clear();
            foreach (MonoBehaviour mb in sorted)
            {
                if (mb && mb.gameObject.activeInHierarchy)
                {
                    mb.gameObject.WasActivated = true;
                    ActivateComponent(mb);
                }
            }
        }

        private static readonly List<MonoBehaviour> AwakeOrder = new List<MonoBehaviour>();

        private static int ExecutionOrder(MonoBehaviour mb)
        {
            var attribute = (DefaultExecutionOrder)Attribute.GetCustomAttribute(mb.GetType(), typeof(DefaultExecutionOrder), true);
            return attribute?.order ?? 0;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return Objects.Where(o => !o.IsDestroyed).ToArray();
        }

        internal static void RegisterGameObject(GameObject go)
        {
            Objects.Add(go);
        }

        /// <summary>Runs frames of the given length until the given span of unscaled time has passed.</summary>
        public static void Run(float seconds, float deltaTime)
        {
            int frames = Mathf.RoundToInt(seconds / deltaTime);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame(deltaTime);
            }
        }

        /// <summary>Runs one frame: Start, FixedUpdate steps, Update, Invoke timers, coroutines, LateUpdate, end of frame.</summary>
        public static void Frame(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            if (_loadedPending)
            {
                _loadedPending = false;
                SceneManagement.SceneManager.RaiseLoaded();
            }

            RunStarts();

            _fixedAccumulator += Time.deltaTime;
            while (_fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Time.BeginFixedStep();
                Broadcast("FixedUpdate");
                FixedStepDone?.Invoke();
                ResumeCoroutines(c => c.WaitsForFixedUpdate);
                Time.EndFixedStep();
                RunStarts();
            }

            Broadcast("Update");
            RunTimers();
            ResumeCoroutines(c => !c.WaitsForEndOfFrame && !c.WaitsForFixedUpdate);
            Broadcast("LateUpdate");
            ResumeCoroutines(c => c.WaitsForEndOfFrame);
            ProcessDestroyQueue();

            if (Application.QuitPending)
            {
                Application.QuitPending = false;
                foreach (MonoBehaviour mb in Behaviours.ToArray())
                {
                    if (mb)
                    {
                        MessageCache.Send(mb, "OnApplicationQuit");
                    }
                }

                Application.RaiseQuitting();
                PlayerPrefs.Write();
                QuitRequested = true;
            }
        }

        /// <summary>Tears the scene down: sceneUnloaded is raised, every object is destroyed, the engine's statics reset.</summary>
        public static void Unload()
        {
            SceneManagement.SceneManager.RaiseUnloaded();
            foreach (GameObject go in Objects.ToArray().Reverse())
            {
                if (!go.IsDestroyed)
                {
                    DestroyNow(go);
                }
            }

            foreach (ScriptableObject so in ScriptableObject.Live.ToArray())
            {
                DestroyNow(so);
            }

            Objects.Clear();
            Behaviours.Clear();
            PendingStart.Clear();
            Coroutines.Clear();
            TimerOwners.Clear();
            DestroyQueue.Clear();
            _fixedAccumulator = 0f;
            _loadedPending = true;
            QuitRequested = false;
            Application.QuitPending = false;
            Time.Reset();
            SceneReset?.Invoke();
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb.Enabled && mb.Started && !mb.IsDestroyed && MessageCache.Has(mb, message))
                {
                    MessageCache.Send(mb, message);
                }
            }
        }

        private static void RunStarts()
        {
            while (PendingStart.Count > 0)
            {
                MonoBehaviour[] batch = PendingStart.ToArray();
                PendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.StartQueued = false;
                    if (mb.IsDestroyed || mb.Started)
                    {
                        continue;
                    }

                    if (!mb.Enabled)
                    {
                        continue;
                    }

                    mb.Started = true;
                    MessageCache.Send(mb, "Start");
                }
            }
        }

        private static void RunTimers()
        {
            foreach (MonoBehaviour mb in TimerOwners.ToArray())
            {
                if (!mb)
                {
                    TimerOwners.Remove(mb);
                    continue;
                }

                foreach (InvokeTimer timer in mb.Timers.ToArray())
                {
                    if (timer.Due > Time.time || !mb.Timers.Contains(timer))
                    {
                        continue;
                    }

                    if (timer.Repeat >= 0f)
                    {
                        timer.Due += Mathf.Max(timer.Repeat, 1e-4f);
                    }
                    else
                    {
                        mb.Timers.Remove(timer);
                    }

                    MethodSend(mb, timer.MethodName);
                }

                if (mb.Timers.Count == 0)
                {
                    TimerOwners.Remove(mb);
                }
            }
        }

        private static void MethodSend(MonoBehaviour mb, string method)
        {
            if (MessageCache.Find(mb.GetType(), method) == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + method + " couldn't be called.");
                return;
            }

            MessageCache.Send(mb, method);
        }

        private static void ResumeCoroutines(Func<Coroutine, bool> filter)
        {
            foreach (Coroutine c in Coroutines.ToArray())
            {
                if (c.Finished)
                {
                    Coroutines.Remove(c);
                    continue;
                }

                if (filter(c) && c.Ready())
                {
                    c.ResumeFrom(null);
                }
            }

            Coroutines.RemoveAll(c => c.Finished);
        }

        internal static void AddCoroutine(Coroutine c)
        {
            Coroutines.Add(c);
        }

        internal static void AddTimerOwner(MonoBehaviour mb)
        {
            if (!TimerOwners.Contains(mb))
            {
                TimerOwners.Add(mb);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (Loading)
            {
                return;
            }

            go.WasActivated = true;
            foreach (Component c in go.ComponentList.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    ActivateComponent(c);
                }
            }

            foreach (Transform child in go.transform.Children.ToArray())
            {
                if (child.gameObject.activeSelf && go.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void ActivateComponent(Component c)
        {
            if (Loading)
            {
                return;
            }

            c.gameObject.WasActivated = true;
            if (!(c is MonoBehaviour mb) || mb.IsDestroyed)
            {
                return;
            }

            if (!mb.Awoken)
            {
                mb.Awoken = true;
                Behaviours.Add(mb);
                MessageCache.Send(mb, "Awake");
            }

            if (mb.enabled && !mb.IsDestroyed && mb.gameObject.activeInHierarchy)
            {
                EnableBehaviour(mb);
            }
        }

        internal static void EnableBehaviour(MonoBehaviour mb)
        {
            if (mb.Enabled)
            {
                return;
            }

            if (!mb.Awoken)
            {
                ActivateComponent(mb);
                return;
            }

            mb.Enabled = true;
            MessageCache.Send(mb, "OnEnable");
            if (!mb.Started && !mb.StartQueued)
            {
                mb.StartQueued = true;
                PendingStart.Add(mb);
            }
        }

        internal static void DisableBehaviour(MonoBehaviour mb)
        {
            if (!mb.Enabled)
            {
                return;
            }

            mb.Enabled = false;
            MessageCache.Send(mb, "OnDisable");
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Transform child in go.transform.Children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }

            foreach (Component c in go.ComponentList.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    DisableBehaviour(mb);
                    mb.StopAllCoroutines();
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            DestroyQueue.Add((obj, Time.time + delay));
        }

        private static void ProcessDestroyQueue()
        {
            foreach (var entry in DestroyQueue.ToArray())
            {
                if (entry.due <= Time.time)
                {
                    DestroyQueue.Remove(entry);
                    if (entry.target)
                    {
                        DestroyNow(entry.target);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    DestroyGameObject(t.gameObject);
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.gameObject.ComponentList.Remove(c);
                    break;
                default:
                    if (obj is ScriptableObject so && !so.IsDestroyed)
                    {
                        MessageCache.Send(so, "OnDisable");
                        MessageCache.Send(so, "OnDestroy");
                        ScriptableObject.Live.Remove(so);
                    }

                    obj.IsDestroyed = true;
                    break;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.IsDestroyed)
            {
                return;
            }

            if (go.activeInHierarchy)
            {
                Deactivate(go);
            }

            DestroyTree(go);
            go.transform.parent?.Children.Remove(go.transform);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.ComponentList.ToArray())
            {
                DestroyComponent(c);
            }

            foreach (Transform child in go.transform.Children.ToArray())
            {
                DestroyTree(child.gameObject);
            }

            go.IsDestroyed = true;
            Objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.IsDestroyed)
            {
                return;
            }

            if (c is MonoBehaviour mb)
            {
                DisableBehaviour(mb);
                mb.StopAllCoroutines();
                mb.CancelInvoke();
                if (mb.Awoken)
                {
                    MessageCache.Send(mb, "OnDestroy");
                }

                Behaviours.Remove(mb);
            }

            c.IsDestroyed = true;
        }
    }
}
