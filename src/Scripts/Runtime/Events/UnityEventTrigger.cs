/*
 * Fires the inspector-assigned UnityEvent when a collider carrying a Player component enters this
 * trigger; other colliders are ignored.
 */
using RenvaVo;
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.Events
{
    public class UnityEventTrigger : MonoBehaviour
    {
        public UnityEvent Action;

        private void OnTriggerEnter(Collider other)
        {
            if (other.TryGetComponent(out Player _))
            {
                Action?.Invoke();
            }
        }
    }
}
