// Stand-in for the Unity engine: coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _waiting;
        private float _waitUntil;
        private bool _realtime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
            _stack.Push(routine);
        }

        internal bool Finished { get; private set; }

        internal bool WaitsForEndOfFrame => _waiting is WaitForEndOfFrame;

        internal bool WaitsForFixedUpdate => _waiting is WaitForFixedUpdate;

        internal void Stop()
        {
            Finished = true;
            Owner.Coroutines.Remove(this);
        }

        internal bool Ready()
        {
            switch (_waiting)
            {
                case null:
                    return true;
                case WaitForSeconds _:
                    return (_realtime ? Time.unscaledTime : Time.time) >= _waitUntil;
                case WaitForSecondsRealtime _:
                    return Time.unscaledTime >= _waitUntil;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case Coroutine other:
                    return other.Finished;
                // Any other yielded value is done at the next resume in this stub; Unity waits for
                // an AsyncOperation to complete.
                default:
                    return true;
            }
        }

        internal void Step()
        {
            while (!Finished)
            {
                if (!Owner || !Owner.gameObject.activeInHierarchy)
                {
                    Stop();
                    return;
                }

                IEnumerator top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }

                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                    {
                        Stop();
                        return;
                    }

                    continue;
                }

                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }

                _waiting = current;
                if (current is WaitForSeconds seconds)
                {
                    _waitUntil = Time.time + seconds.Seconds;
                    _realtime = false;
                }
                else if (current is WaitForSecondsRealtime realtime)
                {
                    _waitUntil = Time.unscaledTime + realtime.waitTime;
                }

                if (current is CustomYieldInstruction custom && !custom.keepWaiting)
                {
                    _waiting = null;
                }

                return;
            }
        }

        internal void ResumeFrom(object kind)
        {
            _waiting = null;
            Step();
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float _until = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (_until < 0f)
                {
                    _until = Time.unscaledTime + waitTime;
                }

                // The end time is kept once it passes, so a reused instance stops waiting in this
                // stub; Unity clears it so the instance waits again.
                return Time.unscaledTime < _until;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting => !_predicate();
    }
}
