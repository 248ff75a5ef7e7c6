/*
 * Base for worker states that wraps the NavMeshAgent and Animator. The agent is enabled only for
 * movement, and a coroutine polls the distance to the destination to drive the Speed parameter and
 * fire a finish callback. WaitTime schedules a delayed callback that runs only while the state is
 * active. OnPostStateExit stops movement and disables the agent.
 */
using System;
using System.Collections;
using _Project.Scripts.Runtime.TrafficSystem.Utils.StateMachine;
using UnityEngine;
using UnityEngine.AI;

namespace _Project.Scripts.Runtime.Employee.States
{
    [RequireComponent( typeof(NavMeshAgent), typeof(Animator))]
    public abstract class WorkerState : BaseState
    {
        protected static readonly int speedAttribute = Animator.StringToHash("Speed");
        protected Animator Animator;
        protected NavMeshAgent Agent;

        private Coroutine _moveCoroutine;
        private Action _waitTimeCallback;
        /// <summary>
        /// Cached in Start; StopMovement reads it instead of checking Agent.
        /// </summary>
        private bool _isAgentNull;

        private void Start()
        {
           _isAgentNull = Agent == null;
        }
        
        protected virtual void Awake()
        {
            Agent = GetComponent<NavMeshAgent>();
            Animator = GetComponent<Animator>();
        }

        protected bool IsNavigate => Agent && Agent.isActiveAndEnabled && !Agent.isStopped;

        protected void DisableAgent()
        {
            // Returns early when the agent is already off, and in that case the move coroutine is
            // left as it is.
            if (Agent == null || !Agent.isActiveAndEnabled) return;

            Animator.SetFloat(speedAttribute, 0);
            Agent.isStopped = true;
            Agent.enabled = false;

            if (_moveCoroutine != null)
            {
                StopCoroutine(_moveCoroutine);
                _moveCoroutine = null;
            }
        }

        protected bool TryStartMoveTo(Vector3 targetPosition, Action onFinish = null)
        {
            // Fails without moving when the agent is disabled, so EnableAgent has to come first.
            if (Agent == null || !Agent.enabled) return false;

            Agent.isStopped = false;
            Agent.SetDestination(targetPosition);

            // Stops any earlier move so only one finish callback is pending at a time.
            if (_moveCoroutine != null)
            {
                StopCoroutine(_moveCoroutine);
            }
            if (onFinish != null)
            {
                _moveCoroutine = StartCoroutine(MoveToPosition(targetPosition, onFinish));
            }

            // Only PathInvalid counts as failure; a partial path still returns true.
            return Agent.pathStatus != NavMeshPathStatus.PathInvalid;
        }

        private IEnumerator MoveToPosition(Vector3 targetPosition, Action onFinishMovement)
        {
            // Arrival means within stoppingDistance plus 0.1, so stoppingDistance 0.5 finishes at
            // 0.6 units. Speed is velocity divided by max speed, roughly 0 to 1.
            while (Vector3.Distance(Agent.transform.position, targetPosition) > Agent.stoppingDistance + 0.1f)
            {
                Animator.SetFloat(speedAttribute, Agent.velocity.magnitude / Agent.speed);
                yield return null;
            }

            StopMovement();
            onFinishMovement?.Invoke();
            _moveCoroutine = null;
        }

        protected void StopMovement()
        {
            if(_isAgentNull || !Agent.isActiveAndEnabled) return;
            Agent.isStopped = true;
            Animator.SetFloat(speedAttribute, 0);

            if (_moveCoroutine != null)
            {
                StopCoroutine(_moveCoroutine);
                _moveCoroutine = null;
            }
        }

        protected void EnableAgent()
        {
            if (Agent == null || Agent.isActiveAndEnabled) return;
            
            Agent.enabled = true;
            Agent.isStopped = false;
            Animator.SetFloat(speedAttribute, 0);
        }
        
         /// <summary>
         /// Only one callback is stored. After WaitTime(A, 2) then WaitTime(B, 3), B runs at 2 s
         /// and clears the slot, and the 3 s timer finds nothing to run.
         /// </summary>
         protected void WaitTime(Action action, float time)
         {
             _waitTimeCallback = action;
             Invoke(nameof(WaitTimeCallback), time);
         }
        
          private void WaitTimeCallback()
          {
              if(IsActive) _waitTimeCallback?.Invoke();
              _waitTimeCallback = null;
          }

        protected override void OnPostStateExit()
        {
            StopMovement();
            DisableAgent();
        }
    }
}
