/*
 * Draws the attached BoxCollider as a red wire box in the editor scene view, centred on the
 * collider's world bounds.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.Common
{
    public class DrawCollider : MonoBehaviour
    {
        private BoxCollider _boxCollider;
        
        void OnDrawGizmos()
        {
            _boxCollider = GetComponent<BoxCollider>();
            if (_boxCollider == null) return;

            // Draw collider
            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(_boxCollider.bounds.center, _boxCollider.size);
        }
    }
}
