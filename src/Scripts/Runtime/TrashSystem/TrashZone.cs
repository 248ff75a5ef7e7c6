/*
 * Holds the trash items inside one area and mirrors each change into the global trash manager,
 * raising OnUpdateTrashCount after every add or remove.
 */
using System;
using System.Collections.Generic;
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrashSystem
{
    public class TrashZone : MonoBehaviour
    {
        public Action OnUpdateTrashCount;
        public bool ExistTrash => _trashes.Count > 0;
        
        private List<Trash> _trashes = new();

        public void AddTrash(Trash reference)
        {
            if (_trashes.Contains(reference))
            {
                return;
            }

            // The global manager is updated only when this zone did not already hold the item, so
            // each item is counted once per zone.
            ServiceLocator.Get<IGlobalTrashManager>().AddTrashObject(reference);
            _trashes.Add(reference);
            OnUpdateTrashCount?.Invoke();
        }

        public void RemoveTrash(Trash reference)
        {
            if (!_trashes.Contains(reference))
            {
                return;
            }

            ServiceLocator.Get<IGlobalTrashManager>().RemoveTrashObject(reference);
            _trashes.Remove(reference);
            OnUpdateTrashCount?.Invoke();
        }
    }
}
