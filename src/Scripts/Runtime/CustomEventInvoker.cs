using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime
{
    public class CustomEventInvoker : MonoBehaviour
    {
        public void InvokeEvent(string id)
        {
            // Reaches a single receiver; if that one has another id, nothing fires.
            FindObjectOfType<CustomEventReceiver>().InvokeEvent(id);
        }
    }
}
