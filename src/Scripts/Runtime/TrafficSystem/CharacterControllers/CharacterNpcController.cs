/*
 * Drives a wandering pedestrian. MoveToPoint stores a target transform and a completion callback
 * and sends the NavMeshAgent there. OnUpdate, registered with UpdateManager only while the object
 * is enabled, feeds the agent's speed to the animator until the character is within one unit of
 * the target, then invokes the callback. Awake swaps in an AnimatorOverrideController so a few
 * characters can use the drunk walk clip.
 */
using System;
using System.Linq;
using RenvaVo.OdinSerializer.Utilities;
using UnityEngine;
using UnityEngine.AI;
namespace _Project.Scripts.Runtime.TrafficSystem.CharacterControllers
{
    public class CharacterNpcController : MonoBehaviour
    {
        [Header("ANIMATIONS")]
        [SerializeField] 
        private AnimationClip _drunkWalkClip;
        private NavMeshAgent _agent;
        private Animator _animator;
        private AnimatorOverrideController _overrideController;
        public Action<CharacterNpcController> OnFinishPath;
        private const float Threshold = 1.0f;
        private Transform _targetPoint;
        private static readonly int LocomotionSpeed = Animator.StringToHash("LocomotionSpeed");
       
        /// <summary>
        /// Agent velocity as a fraction of its top speed, e.g. 1.75 of 3.5 gives 0.5.
        /// </summary>
        private float NormalizedSpeed => _agent.velocity.magnitude / _agent.speed;
        private void Awake()
        {
            _agent = GetComponent<NavMeshAgent>();
            _animator = GetComponent<Animator>();


            _overrideController = new AnimatorOverrideController(_animator.runtimeAnimatorController);
            _animator.runtimeAnimatorController = _overrideController;

            // Range(0, 100) yields 0 to 99, so only 96 to 99 pass and about 4 in 100 characters
            // get the drunk walk.
            if (UnityEngine.Random.Range(0, 100) > 95)
                _overrideController["walk"] = _drunkWalkClip;
        }

        private void OnEnable()
        {
            UpdateManager.AddUpdate(OnUpdate);
        }

        private void OnDisable()
        {
            UpdateManager.RemoveUpdate(OnUpdate);
        }
        

        private void OnUpdate()
        {
            if (_targetPoint != null && Vector3.Distance(transform.position, _targetPoint.position) > Threshold)
            {
                // Speeds below 5% snap to zero so a nearly stopped agent is shown as standing
                // still.
                var normalizedSpeed = NormalizedSpeed < 0.05f ? 0f : Mathf.Clamp01(NormalizedSpeed);
                
                _animator.SetFloat(LocomotionSpeed, normalizedSpeed);
                return;
            }
           
              // Reached when there is no target or the character is within Threshold; the callback
              // then fires every update until MoveToPoint sets a farther target or the object is
              // disabled.
              OnFinishPath?.Invoke(this);
        }
        
        public void Enable()
        {
            gameObject.SetActive(true);
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }

        public void MoveToPoint(Transform point, Action<CharacterNpcController> onFinishPath)
        {
            _targetPoint = point;
            _agent.destination = _targetPoint.position;
            OnFinishPath = onFinishPath;
        }


        private void OnDrawGizmosSelected()
        {
            if (!_agent)
            {
                return;
            }

            Gizmos.color = Color.magenta;
            var points = _agent.path.corners.ToList();
            for (int i = 0; i < points.Count - 1; i++)
            {
                Gizmos.DrawLine(points[i], points[i + 1]);
            }

        }
    }
}
