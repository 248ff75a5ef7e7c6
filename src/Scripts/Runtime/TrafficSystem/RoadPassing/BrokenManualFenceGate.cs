/*
 * A breakable barrier whose pieces start frozen and cannot be picked up. The first vehicle to
 * enter its trigger scatters the pieces with an explosion force and turns each one, and the
 * barrier itself, into pickable trash. The broken flag is the only saved member, and loading a
 * true flag runs the same break again so the pieces come apart.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.TrashSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.RoadPassing
{
    public class BrokenManualFenceGate : MonoBehaviour, RenvaVo.ISaveableComponent
    {
        [SerializeField] private List<Rigidbody> _elements = new List<Rigidbody>();
        [SerializeField] private Collider _triggerCollider;
        [SerializeField] private float _brakeForce;
        
        private TrashPickUp _pickable;
        private Transform _vehicle;
        private bool _wasBroken = false;

        private void Awake()
        {
            _pickable = GetComponent<TrashPickUp>();
            // Each element must carry a TrashPickUp. Pieces stay non-interactive until
            // DestroyBarrier enables them.
            _elements.ForEach(x => x.GetComponent<TrashPickUp>().InteractionDisabled = true);
            _pickable.InteractionDisabled = true;
        }

        private void OnTriggerEnter(Collider other)
        {
            // The _vehicle check means only the first vehicle breaks the barrier. The trigger is
            // also disabled during the break.
            if (other.gameObject.layer == LayerMask.NameToLayer("Vehicle") && _vehicle == null)
            {
                _vehicle = other.transform;
                DestroyBarrier(_vehicle.position);
            }
        }

        private void DestroyBarrier(Vector3 vehiclePos)
        {
            _wasBroken = true;
            _pickable.InteractionDisabled = false;
            // Turning the trigger off stops later OnTriggerEnter calls, including after a load
            // that rebuilt the broken state with _vehicle still null.
            _triggerCollider.enabled = false;
            
            foreach(Rigidbody rb in _elements)
            {
                rb.GetComponent<TrashPickUp>().InteractionDisabled = false;
                rb.isKinematic = false;
                // The force comes from one unit above the vehicle with a radius of 3, so nearby
                // pieces are thrown up and away from it.
                rb.AddExplosionForce(_brakeForce, vehiclePos + Vector3.up, 3f);
                // Unparenting lets each freed piece move apart from the barrier's transform.
                rb.transform.parent = null;
            }
        }

        /// <summary>
        /// A barrier saved broken is broken again on load; one saved intact stays whole.
        /// </summary>
        public void LoadMembers(object[] members)
        {
            if ((bool)members[0])
            {
                // No vehicle exists during load, so the world point Vector3.right is used as the
                // base of the explosion, which then comes from (1,1,0).
                DestroyBarrier(Vector3.right);
            }
        }

        public object[] SaveMembers() => new object[1] { _wasBroken };
    }
}
