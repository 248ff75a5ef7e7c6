/*
 * Runs its inspector-assigned UnityEvent only when the invoked id equals its configured id, so one
 * broadcast triggers just the matching receivers.
 */
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime
{
    public class CustomEventReceiver : MonoBehaviour
    {
        [SerializeField] 
        private string _id;
        [SerializeField] 
        private UnityEvent _onInvoke;

        public void InvokeEvent(string eventID)
        {
            if (_id != eventID)
            {
                return;
            }
            _onInvoke?.Invoke();
        }
    }
}
