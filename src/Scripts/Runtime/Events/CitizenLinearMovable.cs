/*
 * Walks a citizen transform straight to a target point as soon as Start runs. The animator's
 * locomotion parameter is 1 while moving and 0 on arrival.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _Project.Scripts.Runtime.Events
{
    public class CitizenLinearMovable : MonoBehaviour
    {
        [SerializeField] private Animator _animator;
        [SerializeField] private Transform _citizen;
        [SerializeField] private Transform _moveToPoint;
        [SerializeField] private float _speed = 5f;
        [SerializeField] private float _rotationSpeed = 5f;
        private static readonly int LocomotionSpeed = Animator.StringToHash("LocomotionSpeed");

        private void Start()
        {
            StartMoving();
        }
        
        /// <summary>
        /// Each call starts another coroutine, so a second call runs alongside the first.
        /// </summary>
        public void StartMoving()
        {
            StartCoroutine(MoveTo());
        }

        IEnumerator MoveTo()
        {
            // Stops within 0.15 units. MoveTowards never overshoots; at speed 5 with a 0.02 s
            // frame each step is 0.1 units.
            while (Vector3.Distance(_citizen.position, _moveToPoint.position) > 0.15f)
            {
                _animator.SetFloat(LocomotionSpeed, 1);
                var targetPos = _moveToPoint.position - _citizen.position;
                var rot = Quaternion.LookRotation(targetPos);
                
                // The factor is a fraction of the remaining angle. With 5 × 0.02 = 0.1, each frame
                // closes 10% of the gap, so turning eases out.
                _citizen.rotation = Quaternion.Slerp(_citizen.rotation, rot, _rotationSpeed * Time.deltaTime);
                _citizen.position = Vector3.MoveTowards(_citizen.position, _moveToPoint.position, _speed * Time.deltaTime);
                yield return null;
            }

            _animator.SetFloat(LocomotionSpeed, 0);
        }
    }
}
