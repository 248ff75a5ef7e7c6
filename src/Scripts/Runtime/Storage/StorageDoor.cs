/*
 * Opens and closes a set of doors through the InteractableEvent components under this object.
 * Awake records each door's starting local rotation and wires every interactable to Interact. Each
 * accepted interaction flips IsOpened, plays a sound and starts a coroutine that turns the doors
 * toward their desired or initial rotation over _rotationDuration seconds. Lock and Unlock
 * deactivate and reactivate the interactables' game objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Common.Utilites;
using RenvaVo.InputSystem;
using Template.Scripts.LocatorServices;
using UnityEngine;
using UnityEngine.AI;

namespace _Project.Scripts.Runtime.Storage
{
    public class StorageDoor : MonoBehaviour, IStorageDoors, IGameService
    {
        [SerializeField] private List<StorageDoorUtil> _storageDoors = new();

        [SerializeField] private float _rotationDuration = 1f;
        
        [SerializeField] private SoundsPlayer _sounds;

        private bool _isRotating;
        
        private List<InteractableEvent> _interactableEvents = new();
        
        public bool IsOpened { get; private set; }
        
        public bool IsLocked { get; private set; }

        public void Lock()
        {
            IsLocked = true;

            _interactableEvents.ForEach(x => x.gameObject.SetActive(false));
        }

        public void Unlock()
        {
            IsLocked = false;

            _interactableEvents.ForEach(x => x.gameObject.SetActive(true));
        }

        private void Awake()
        {
            // Capturing the rotations before any toggle lets closing return the doors to the pose
            // they had in the scene.
            _storageDoors.ForEach(x => x.InitialRotation = x.Door.localRotation);
            
            // Only interactables present under this object when Awake runs are wired here and
            // switched by Lock and Unlock.
            _interactableEvents = GetComponentsInChildren<InteractableEvent>().ToList();
            
            _interactableEvents.ForEach(x => x.OnInteractEvent.AddListener(Interact));
        }

        private void Interact()
        {
            // Input is ignored while a turn is running, and also when the doors are both open and
            // locked.
            if (_isRotating || (IsOpened && IsLocked))
                return;

            ToggleDoors();
        }

        private void ToggleDoors()
        {
            _sounds.PlaySound();

            IsOpened = !IsOpened;

            StartCoroutine(RotateDoors());
        }

        private IEnumerator RotateDoors()
        {
            _isRotating = true;

            float elapsedTime = 0f;
            while (elapsedTime < _rotationDuration)
            {
                if (IsOpened)
                {
                    _storageDoors.ForEach(x =>
                    {
                        // Opening enables each door's NavMeshObstacle and closing disables it, so
                        // agents on the navigation mesh avoid the doors only while they stand
                        // open.
                        x.ToggleNavmesh(true);
                        // The slerp starts from the current rotation every frame with t equal to
                        // elapsed time over duration. With a duration of 1 second and 0.5 elapsed,
                        // the door covers half of its remaining angle in that frame.
                        x.RotateWithSlerp(x.DesiredRotation, elapsedTime / _rotationDuration);
                    });
                }
                else
                {
                    _storageDoors.ForEach(x =>
                    {
                        x.ToggleNavmesh(false);
                        x.RotateWithSlerp(x.InitialRotation, elapsedTime / _rotationDuration);
                    });
                }

                // Time advances after the rotation, so the first frame uses t = 0 and leaves the
                // doors unmoved.
                elapsedTime += Time.deltaTime;

                yield return null;
            }

            // This is cleared only when the loop finishes, and until then Interact ignores input.
            _isRotating = false;
        }
        
        [System.Serializable]
        private class StorageDoorUtil
        {
            public Transform Door;
            
            public NavMeshObstacle Obstacle;

            public Quaternion DesiredRotation;
            
            /// <summary>
            /// Filled in Awake, so it is hidden from the inspector.
            /// </summary>
            [HideInInspector] 
            public Quaternion InitialRotation;

            public void RotateWithSlerp(Quaternion desired, float t)
            {
                Door.localRotation = Quaternion.Slerp(Door.localRotation, desired, t);
            }

            public void ToggleNavmesh(bool value) => Obstacle.enabled = value;
        }
    }
}
