/*
 * Tracks the trash items currently inside this container's trigger. It raises OnUpdateTrashCount
 * whenever the set changes, and it can destroy everything it holds at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrashSystem
{
    public class TrashContainer : MonoBehaviour
    {
        public Action OnUpdateTrashCount;

        private List<Trash> _trashes = new();

        public void AddTrash(Trash reference)
        {
            if (_trashes.Contains(reference))
            {
                return;
            }

            _trashes.Add(reference);
            OnUpdateTrashCount?.Invoke();
        }

        public void RemoveTrash(Trash reference)
        {
            if (!_trashes.Contains(reference))
            {
                return;
            }

            _trashes.Remove(reference);
            OnUpdateTrashCount?.Invoke();
        }

        public void DestroyTrash()
        {
            _trashes.ForEach(x =>
            {
                // The check skips entries whose objects have already been destroyed. The list is
                // cleared afterwards, and the event fires once for the whole batch.
                if (x != null && x.gameObject != null)
                    Destroy(x.gameObject);
            });
            _trashes.Clear();
            OnUpdateTrashCount?.Invoke();
        }
    }
}
