/*
 * Moves the Rigidbody's center of mass onto a marker transform by converting the marker's world
 * position into the body's local space in Start, after Awake has cached the Rigidbody. Without a
 * marker the default center is kept. When the object is selected in the editor, a red sphere marks
 * the point.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.Common.Utilites
{
    public class CenterOfMassSetter : MonoBehaviour
    {
        [SerializeField] private Transform centerOfMassTransform;
        private Rigidbody _rigidbody;

        private void Awake()
        {
            _rigidbody = GetComponent<Rigidbody>();
        }

        private void Start()
        {
            if (centerOfMassTransform)
            {
                _rigidbody.centerOfMass =
                    _rigidbody.transform.InverseTransformPoint(centerOfMassTransform.position);
            }
        }
        
        private void OnDrawGizmosSelected()
        {
            if (centerOfMassTransform)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawSphere(centerOfMassTransform.position, 0.1f);
            }
        }
    }
}
