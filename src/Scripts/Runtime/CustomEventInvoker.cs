/*
 * Broadcasts a string id to every CustomEventReceiver found in the scene; each receiver checks the
 * id against its own.
 */
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime
{
    public class CustomEventInvoker : MonoBehaviour
    {
        public void InvokeEvent(string id)
        {
            foreach (var receiver in FindObjectsOfType<CustomEventReceiver>())
            {
                receiver.InvokeEvent(id);
            }
        }
    }
}
