/*
 * Runs a vandal's visit as a state machine. It walks to its path's entry and hits the fence there
 * until the socket's fence is gone, then walks to a graffiti spot from the enemies manager. It
 * paints for a set time and walks back to its spawn point. Run, wired to its trigger, switches to
 * a faster run back instead. Both endings deactivate the GameObject and call the Initialize
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using _Project.Scripts.Runtime.Common.Utilites;
using _Project.Scripts.Runtime.Common.Utilites.TimeUtils;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ReputationSystem;
using UnityEngine;
using UnityEngine.AI;

namespace _Project.Scripts.Runtime.EnemySystem
{
    public class VandalEnemy : BasicEnemy
    {
        /// <summary>
        /// True from the prepare stage until the vandal returns or runs.
        /// </summary>
        public override bool IsAtParking { get; protected set; }
        
        [SerializeField] private View _sprayCanView;
      
        
        private readonly float _checkDelay = 1f;
        private const float Threshold = 1f;

        [SerializeField] private int _attackDamage = 10;
        [SerializeField] private float _attackWaitingThreshold = 3f;
        [SerializeField] private float _damageDuration = 3f;

        /// <summary>
        /// Set on arrival so the move, return and run updates stop after their single transition.
        /// </summary>
        private bool _wasArrivedAtDestination;

        /// <summary>
        /// Whether the path had a fence when the fence stage began; cleared once the fence is gone.
        /// </summary>
        private bool _haveFence;

        
        private static readonly int IsPainting = Animator.StringToHash("IsPainting");
        private GraffitiData _graffiti;
        
        private NavMeshPath _agentPath;

        /// <summary>
        /// States must be registered in InitializeReferences before the first SetState.
        /// </summary>
        public override void Initialize(Action onFinish)
        {
            FinishVandalism = onFinish;
            InitializeReferences();
            SetState(EnemyState.MOVE_TO_PARKING);
        }

        public override bool CanBeSpawned()
        {
            return ServiceLocator.Get<IEnemiesManager>().IsEmptyGraffiti();
        }

        public override void Run()
        {
            SetState(EnemyState.RUN_FROM_PLAYER);
        }


        /// <summary>
        /// InitialPosition is the spawn point that both the return and run states head back to.
        /// </summary>
        private void InitializeReferences()
        {
            EnemiesManager = ServiceLocator.Get<IEnemiesManager>();
            InitialPosition = transform.position;
            Path = EnemiesManager.EnemyPath;
            _trigger.Initialize(Run);
            AddStates();
        }

        private void AddStates()
        {
            AddState(EnemyState.MOVE_TO_PARKING, OnMoveEnter, OnMoveExit, OnMoveUpdate);
            AddState(EnemyState.FENCE_REACTION, OnFenceEnter, OnFenceExit, OnFenceUpdate);
            AddState(EnemyState.PREPARE_TO_DAMAGE, OnPrepareEnter, OnPrepareExit, OnPrepareUpdate);
            AddState(EnemyState.RUN_FROM_PLAYER, OnRunningEnter, OnRunningExit, OnRunningUpdate);
            AddState(EnemyState.DAMAGE, OnDamageEnter, OnDamageExit, OnDamageUpdate);
            AddState(EnemyState.RETURN, OnReturnEnter, OnReturnExit, OnReturnUpdate);
        }

        /// <summary>
        /// Fraction of max speed. Movement updates treat values under 0.05 as standing and clamp
        /// the rest to 0.1–1, so 0.03 gives 0 and 0.07 gives 0.1.
        /// </summary>
        private float NormalizedSpeed => _agent.velocity.magnitude / _agent.speed;

        private void OnMoveEnter()
        {
            // The entry walk uses only the first NavMesh layer; prepare switches to the second,
            // and return and run allow both.
            _agent.UpdateLayer(_statesData.FirstLayer);
            MoveToPoint = Path.Enter;

            _wasArrivedAtDestination = false;
            _agent.enabled = true;
            _agent.destination = MoveToPoint;
        }

        private void OnMoveUpdate()
        {
            if (_wasArrivedAtDestination) return;

            CurrentTime += Time.deltaTime;

            // Once per _checkDelay seconds, if this path's socket holds a fence and the manager
            // reports free fence places, it takes the manager's current path and re-targets its
            // entry.
            if (CurrentTime >= _checkDelay)
            {
                if (Path.FenceSocket.Fence != null && EnemiesManager.IsEmptyFencePlaces)
                {
                    Path = EnemiesManager.EnemyPath;
                    MoveToPoint = Path.Enter;
                    _agent.destination = MoveToPoint;
                }

                CurrentTime = 0;
            }

            // Keeps walking until within Threshold (1 unit) of the entry, then hands over to the
            // fence stage once.
            if (Vector3.Distance(transform.position, MoveToPoint) > Threshold)
            {
                float speed = NormalizedSpeed < 0.05f ? 0 : Mathf.Clamp(NormalizedSpeed, 0.1f, 1f);

                _animator.SetFloat(locomotionSpeed, speed);
                return;
            }

            _wasArrivedAtDestination = true;
            SetState(EnemyState.FENCE_REACTION);
        }

        private void OnMoveExit()
        {
        }

        private void OnFenceEnter()
        {
            _agent.enabled = false;
            CurrentTime = 0;
            _animator.SetFloat(locomotionSpeed, 0);
            // A missing or destroyed Unity object converts to false, so with no fence the vandal
            // goes straight to the graffiti.
            _haveFence = Path.FenceSocket.Fence;
            
            if (!_haveFence)
            {
                SetState(EnemyState.PREPARE_TO_DAMAGE);
                return;
            }

            // While at the fence, the temporary trigger can send the vandal running; OnFenceExit
            // disables it.
            _temporaryTrigger.Enable(() => { SetState(EnemyState.RUN_FROM_PLAYER); });
        }

        private void OnFenceUpdate()
        {
            if (!_haveFence) return;

            // Turns toward the fence on the horizontal plane at up to 100 degrees per second,
            // skipping when almost on top of it.
            Vector3 direction = Path.FenceSocket.Fence.transform.position - transform.position;
            direction.y = 0;
            if (direction.sqrMagnitude < 0.001f) return;

            Quaternion lookRotation = Quaternion.LookRotation(direction);
            transform.rotation = Quaternion.RotateTowards(
                transform.rotation,
                lookRotation,
                Time.deltaTime * 100f
            );

            CurrentTime += Time.deltaTime;

            // Hits once every _attackWaitingThreshold seconds (3 by default) for _attackDamage (10
            // by default), then restarts the timer.
            if (CurrentTime >= _attackWaitingThreshold)
            {
                Path.FenceSocket.Fence.OnTakeDamage(_attackDamage);
                _animator.SetTrigger(hitFence);
                _sounds.BrokeFence();
                CurrentTime = 0;
            }

            // Once the fence is gone, the vandal stops attacking and moves on after 2.5 s, but
            // only if it is still in the fence state, so a run started meanwhile is kept.
            if (Path.FenceSocket.Fence == null)
            {
                _haveFence = false;

                _animator.Play("LOCOMOTION");
                StartCoroutine(DelayedWait());
            }
        }

        private IEnumerator DelayedWait()
        {
            yield return new WaitForSeconds(2.5f);
            if (CurrentStateID == EnemyState.FENCE_REACTION)
            {
                SetState(EnemyState.PREPARE_TO_DAMAGE);
            }
        }

        private void OnFenceExit()
        {
            _agent.enabled = true;
            _temporaryTrigger.Disable();
        }

        private void OnPrepareEnter()
        {
            // Switches to the second NavMesh layer before taking a graffiti spot from the manager.
            IsAtParking = true;
            CurrentTime = 0;
            _agent.UpdateLayer(_statesData.SecondLayer);
            UpdateParkingGraffitiData();
        }

        private void OnPrepareUpdate()
        {
            UpdateOnParkingWrecking();
        }

        private void UpdateOnParkingWrecking()
        {
            // Painting starts once the vandal is within 2 units of the graffiti spot.
            if (Vector3.Distance(transform.position, _graffiti.Position) > 2f)
            {
                float speed = NormalizedSpeed < 0.05f ? 0 : Mathf.Clamp(NormalizedSpeed, 0.1f, 1f);

                _animator.SetFloat(locomotionSpeed, speed);

                return;
            }


            SetState(EnemyState.DAMAGE);
        }

        private void UpdateParkingGraffitiData()
        {
            _graffiti = EnemiesManager.GetGraffitiData();
            _agent.destination = _graffiti.Position;
        }

        private void OnPrepareExit()
        {
            CurrentTime = 0;
        }


        private void OnDamageEnter()
        {
            _agent.enabled = false;
            CurrentTime = 0;
            _animator.SetFloat(locomotionSpeed, 0);
            _sprayCanView.Enable();
            _animator.SetTrigger(IsPainting);
        }

        private void OnDamageUpdate()
        {
            CurrentTime += Time.deltaTime;

            // The graffiti is drawn only after _damageDuration seconds (3 by default), so a vandal
            // sent running earlier leaves none.
            if (CurrentTime >= _damageDuration)
            {
                _graffiti.Draw();
                SetState(EnemyState.RETURN);
            }
        }

        private void OnDamageExit()
        {
            _agent.enabled = true;
            _sprayCanView.Disable();

            _animator.SetFloat(locomotionSpeed, 0);
        }
        
        private void OnReturnEnter()
        {
            IsAtParking = false;
            // Return may cross both layers on the way back to the spawn point.
            _agent.SetNavMeshAgentLayers(new List<string>() { _statesData.FirstLayer, _statesData.SecondLayer });
            _wasArrivedAtDestination = false;
            
            _agent.destination = InitialPosition;
        }

        private void OnReturnUpdate()
        {
            if (_wasArrivedAtDestination) return;

            if (Vector3.Distance(transform.position, InitialPosition) > 2f)
            {
                float speed = NormalizedSpeed < 0.05f ? 0 : Mathf.Clamp(NormalizedSpeed, 0.1f, 1f);

                _animator.SetFloat(locomotionSpeed, speed);

                return;
            }

            _wasArrivedAtDestination = true;
            // Arrival deactivates the vandal and reports completion through the Initialize
            // callback.
            gameObject.SetActive(false);
            FinishVandalism?.Invoke();
        }

        private void OnReturnExit()
        {
        }


        private void OnRunningEnter()
        {
            IsAtParking = false;
            _agent.SetNavMeshAgentLayers(new List<string>() { _statesData.FirstLayer, _statesData.SecondLayer });
            // Running uses agent speed 6 and locomotion value 2, above the 0–1 walking range.
            _agent.speed = 6;
            _wasArrivedAtDestination = false;
            
            _agent.destination = InitialPosition;
        }

        private void OnRunningUpdate()
        {
            if (_wasArrivedAtDestination) return;
            
            if (Vector3.Distance(transform.position, InitialPosition) > 2f)
            {
                _animator.SetFloat(locomotionSpeed, 2);
                return;
            }

            // Same ending as return: deactivate and report finish once within 2 units of the spawn
            // point.
            _wasArrivedAtDestination = true;
            gameObject.SetActive(false);
            FinishVandalism?.Invoke();
        }

        private void OnRunningExit()
        {
        }
    }
}
