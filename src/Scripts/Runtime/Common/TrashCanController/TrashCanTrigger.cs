/*
 * Raises TriggerEnter for each collider that enters this trigger and carries a CharacterElement;
 * other colliders are ignored.
 */
using System;
using _Project.Scripts.Runtime.TrafficSystem.CharacterControllers;
using UnityEngine;

namespace _Project.Scripts.Runtime.Common.TrashCanController
{
    public class TrashCanTrigger : MonoBehaviour
    {
        public event Action<CharacterElement> TriggerEnter;

        private void OnTriggerEnter(Collider other)
        {
            if (other.TryGetComponent<CharacterElement>(out var characterElement))
            {
                TriggerEnter?.Invoke(characterElement);
            }
        }
    }
}
