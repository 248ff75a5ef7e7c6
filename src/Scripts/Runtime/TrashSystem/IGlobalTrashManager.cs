using System;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrashSystem
{
    /// <summary>
    /// Keeps the trash lying in the scene, lets customers throw more, and tells when the amount
    /// changes.
    /// </summary>
    public interface IGlobalTrashManager : IGameService
    {
        /// <summary>
        /// Settable delegate: subscribe with +=.
        /// </summary>
        Action ChangeTrashAmount { get; set; }
        int TrashSubtractAmount { get; }
        void AddTrashObject(Trash trash);
        void RemoveTrashObject(Trash trash);
        bool ExistsTrashInScene();
        int GetSceneTrashCount();
        bool TryThrowTrash(out Trash trashPrefab);
        Trash GetTrashObjectByDistance(Vector3 position);
    }
}
