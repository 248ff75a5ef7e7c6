/*
 * Moves this object to a target point when StartMoving is called. It faces its direction of
 * travel, then blends into the target's own rotation over the last half unit. On arrival it plays
 * the timeline, if one is set, and zeroes the animator's locomotion parameter, if an animator is
 * set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;

namespace _Project.Scripts.Runtime.Events
{
    public class CitizenMovingToPoint : MonoBehaviour
    {
        [SerializeField] private float _speed = 5f;
        [SerializeField] private float _rotationSpeed = 5f;
        [SerializeField] private Transform _moveToPoint;
        [SerializeField] private PlayableDirector _timeLine;
        [SerializeField] private Animator _animator;
        private static readonly int LocomotionSpeed = Animator.StringToHash("LocomotionSpeed");

        public void StartMoving()
        {
            StartCoroutine(MoveTo());
        }

        IEnumerator MoveTo()
        {
            // The loop ends within 0.15 units. At that distance the blend factor below is 0.7, so
            // the final facing stops short of the target rotation.
            while (Vector3.Distance(transform.position, _moveToPoint.position) > 0.15f)
            {
                if(_animator)
                    _animator.SetFloat(LocomotionSpeed, 1);
                var targetPos = _moveToPoint.position - transform.position;
                var distance = Vector3.Distance(transform.position, _moveToPoint.position);
                // Beyond 0.5 units the object turns toward the target at a frame-scaled rate.
                // Inside 0.5 units the factor 1 - distance/0.5 rises from 0 to 1; at 0.25 units it
                // is 0.5. This makes the facing approach _moveToPoint.rotation rather than the
                // travel direction.
                if (distance > .5f)
                {  
                    var rot = Quaternion.LookRotation(targetPos );
                    transform.rotation = Quaternion.Slerp(transform.rotation, rot, _rotationSpeed * Time.deltaTime);
                }
                else
                {
                    transform.rotation =
                        Quaternion.Slerp(transform.rotation, _moveToPoint.rotation, 1 - (distance / 0.5f));
                }

                transform.position =
                    Vector3.MoveTowards(transform.position, _moveToPoint.position, _speed * Time.deltaTime);
                yield return null;
            }

            // Both references are optional; a missing one is skipped.
            if(_timeLine)
                _timeLine.Play();
            
            if(_animator)
                _animator.SetFloat(LocomotionSpeed, 0);
        }
    }
}
