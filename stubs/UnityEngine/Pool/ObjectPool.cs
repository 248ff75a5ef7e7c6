// Stand-in for the Unity engine: ObjectPool<T>, a stack of released objects that Get hands out again before creating new ones.
using System;
using System.Collections.Generic;

namespace UnityEngine.Pool
{
    public class ObjectPool<T> : IDisposable where T : class
    {
        private readonly List<T> _inactive;
        private readonly Func<T> _createFunc;
        private readonly Action<T> _actionOnGet;
        private readonly Action<T> _actionOnRelease;
        private readonly Action<T> _actionOnDestroy;
        private readonly int _maxSize;
        private readonly bool _collectionCheck;

        public ObjectPool(Func<T> createFunc, Action<T> actionOnGet = null, Action<T> actionOnRelease = null, Action<T> actionOnDestroy = null, bool collectionCheck = true, int defaultCapacity = 10, int maxSize = 10000)
        {
            // Unity's constructor throws on a null createFunc or on a maxSize of zero or less.
            // This stub checks neither, so a null createFunc fails only at the first Get on an
            // empty pool.
            _inactive = new List<T>(defaultCapacity);
            _createFunc = createFunc;
            _actionOnGet = actionOnGet;
            _actionOnRelease = actionOnRelease;
            _actionOnDestroy = actionOnDestroy;
            _maxSize = maxSize;
            _collectionCheck = collectionCheck;
        }

        public int CountAll { get; private set; }

        public int CountInactive => _inactive.Count;

        public T Get()
        {
            T element;
            if (_inactive.Count == 0)
            {
                element = _createFunc();
                CountAll++;
            }
            else
            {
                int last = _inactive.Count - 1;
                element = _inactive[last];
                _inactive.RemoveAt(last);
            }

            _actionOnGet?.Invoke(element);
            return element;
        }

        public void Release(T element)
        {
            if (_collectionCheck && _inactive.Contains(element))
            {
                throw new InvalidOperationException("Release: the object is already in the pool");
            }

            _actionOnRelease?.Invoke(element);
            if (CountInactive < _maxSize)
            {
                _inactive.Add(element);
            }
            else
            {
                CountAll--;
                _actionOnDestroy?.Invoke(element);
            }
        }

        public void Clear()
        {
            if (_actionOnDestroy != null)
            {
                foreach (T element in _inactive)
                {
                    _actionOnDestroy(element);
                }
            }

            _inactive.Clear();
            CountAll = 0;
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
