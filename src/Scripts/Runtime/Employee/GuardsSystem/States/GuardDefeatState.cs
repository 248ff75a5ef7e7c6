/*
 * Chases the enemy stored in the shared data until it is within one unit, then calls the enemy's
 * Run and returns to patrol. Every _navigationCheckingDelay seconds the state gives up if the
 * enemy has left the parking, or sets a new path if the enemy has moved more than
 * _targetMaxDistance from the agent's destination.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.GuardsSystem.States
{
    public class GuardDefeatState : GuardState
    {
        [SerializeField] 
        private float _navigationCheckingDelay = 0.5f; // 2 times per second.
        
        [SerializeField]
        private float _targetMaxDistance = 1f;
        
        private Transform _enemyTransform;

        private float _timer;

        protected override void OnStateEnter()
        {
            StatesData.Trigger.Disable();
            EnableAgent();
            
            _enemyTransform = StatesData.Enemy.transform;
            Agent.destination = _enemyTransform.position;
            _timer = _navigationCheckingDelay;
        }

        protected override void OnStateUpdate()
        {
            // Animator speed is the squared velocity divided by agent speed; for example, velocity
            // 2 with speed 4 gives 4 / 4 = 1.
            Animator.SetFloat(speedAttribute, Agent.velocity.sqrMagnitude / Agent.speed);

            if (Vector3.Distance(transform.position, _enemyTransform.position) < 1f)
            {
                StatesData.Enemy.Run();
                SwitchState<GuardPatrolState>();
                return;
            }
            
            CheckDistance();
        }

        private void CheckDistance()
        {
            _timer -= Time.deltaTime;

            if (_timer < 0f)
            {
                if (StatesData.Enemy.IsAtParking is false)
                {
                    SwitchState<GuardPatrolState>();
                    return;
                }
                
                // Squared distances avoid a square root. With _targetMaxDistance at 1, a move of
                // 1.2 units gives 1.44 > 1, so the path is set again.
                if ((_enemyTransform.position - Agent.destination).sqrMagnitude > _targetMaxDistance * _targetMaxDistance)
                {
                    Agent.destination = _enemyTransform.position;
                }

                _timer = _navigationCheckingDelay;
            }
        }

        protected override void OnStateExit()
        {
        }
    }
}
