/*
 * Homeless vandal run as a state machine. It walks to its path's entry point and hits the fence
 * there until the fence is gone. It then walks to a wheel or the door of a parked car in an
 * occupied lot and wrecks it for a set time. Finally it walks back to its spawn point, deactivates
 * itself and calls the finish callback. Being hit, or a character or guard entering the fence
 * trigger, sends it running home instead. CurrentTime is one timer shared by all states; each
 * state resets it, some counting up and others down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RenvaVo;
using _Project.Scripts.Runtime.Common.Utilites;
using _Project.Scripts.Runtime.Common.Utilites.Materials;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;
using UnityEngine;
using UnityEngine.AI;
using View = _Project.Scripts.Runtime.GUi.Utilities.View;

namespace _Project.Scripts.Runtime.EnemySystem
{
    public class HomelessEnemy : BasicEnemy
    {
        /// <summary>
        /// Its distance to the target part, not the agent's own position, decides when the enemy is
        /// within the 2 units needed to start damaging.
        /// </summary>
        [SerializeField] private Transform _destinationFinder;

        private ParkingLot _necessaryLot;
        /// <summary>
        /// Seconds between the periodic re-checks in the move and prepare states.
        /// </summary>
        private readonly float _checkDelay = 1;
        [SerializeField] private int _attackDamage = 10;
        [SerializeField] private float _attackWaitingThreshold = 3f;
        [SerializeField] private float _damageDuration = 3f;
        /// <summary>
        /// Arrival radius at the entry point, and also the squared distance a target may drift
        /// before the destination is reset.
        /// </summary>
        private const float Threshold = 1f;
        private bool _wasArrivedAtDestination;
        private static readonly int WreckCar = Animator.StringToHash("WreckCar");
        public override bool IsAtParking { get; protected set; }
        private bool _haveFence;
        private Transform _damageable;
        private CarDamageData _damageData;
        private bool _foundVehicleOnLot;
        [SerializeField] private View _wheelView;
        [SerializeField] private View _doorView;

        /// <summary>
        /// References and states are set up before the first SetState, because MOVE_TO_PARKING's
        /// handlers are only added in AddStates.
        /// </summary>
        public override void Initialize(Action onFinish)
        {
            FinishVandalism = onFinish;
            InitializeReferences();
            SetState(EnemyState.MOVE_TO_PARKING);
        }

        public override bool CanBeSpawned()
        {
            // Spawning is allowed only while some lot is occupied.
            return ServiceLocator.Get<IParkingLotManager>().ExistsOccupiedLot();
        }

        public override void Run()
        {
            SetState(EnemyState.RUN_FROM_PLAYER);
        }

        private void InitializeReferences()
        {
            EnemiesManager = ServiceLocator.Get<IEnemiesManager>();
            InitialPosition = transform.position;
            Path = EnemiesManager.EnemyPath;
            // A hit on the enemy makes it flee through Run.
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
        /// Fraction of the agent's set speed that it is actually moving at; velocity 1.75 with
        /// speed 3.5 gives 0.5.
        /// </summary>
        private float NormalizedSpeed => _agent.velocity.magnitude / _agent.speed;

        private void OnMoveEnter()
        {
            _agent.UpdateLayer(_statesData.FirstLayer);
            MoveToPoint = Path.Enter;
            _wasArrivedAtDestination = false;
            _agent.enabled = true;
            _agent.destination = MoveToPoint;
        }

        private void OnMoveUpdate()
        {
            if (_wasArrivedAtDestination)
            {
                return;
            }

            CurrentTime += Time.deltaTime;

            // Once a second, if the fence on the current path still stands and the manager reports
            // empty fence places, the path is fetched again, which may send the enemy to a
            // different entry point.
            if (CurrentTime >= _checkDelay)
            {
                if ((Path.FenceSocket.Fence != null)&&(EnemiesManager.IsEmptyFencePlaces))
                {
                    Path = EnemiesManager.EnemyPath;
                    MoveToPoint = Path.Enter;
                    _agent.destination = MoveToPoint;
                }

                CurrentTime = 0;
            }

            if (Vector3.Distance(transform.position, MoveToPoint) > Threshold)
            {
                // Speeds under 5% count as standing; anything else is kept between 0.1 and 1, so
                // 0.03 gives 0 and 0.07 gives 0.1.
                var speed = NormalizedSpeed < 0.05f ? 0f : Mathf.Clamp(NormalizedSpeed, 0.1f, 1f);
                _animator.SetFloat(locomotionSpeed, speed);
            }
            else
            {
                _wasArrivedAtDestination = true;
                // Arrival always leads to the fence state, which goes straight on to preparing
                // when there is no fence.
                SetState(EnemyState.FENCE_REACTION);
            }
        }

        private void OnMoveExit()
        {
        }

        private void OnFenceEnter()
        {
            // The agent stays off for the whole fence state, and OnFenceExit turns it back on.
            _agent.enabled = false;
            CurrentTime = 0;
            _animator.SetFloat(locomotionSpeed, 0);
            _haveFence = Path.FenceSocket.Fence != null;
            
            if (!_haveFence)
            {
                SetState(EnemyState.PREPARE_TO_DAMAGE);
                return;
            }

            // While the enemy is at the fence, a character or guard entering the temporary trigger
            // makes it run; OnFenceExit disarms the trigger whichever way the state ends.
            _temporaryTrigger.Enable(() => { SetState(EnemyState.RUN_FROM_PLAYER); });
        }

        private void OnFenceUpdate()
        {
            if (!_haveFence)
            {
                return;
            }

            var dir = Path.FenceSocket.Fence.transform.position - transform.position;
            dir.y = 0;

            // A near-zero horizontal direction gives no usable look rotation, so the update stops
            // here.
            if (dir.sqrMagnitude < 0.001f) return;

            var lookRot = Quaternion.LookRotation(dir);
            // Turns toward the fence by at most 100 degrees per second.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, lookRot, Time.deltaTime * 100f);
            CurrentTime += Time.deltaTime;
            // Strikes once every _attackWaitingThreshold seconds, each blow passing _attackDamage
            // to the fence.
            if (CurrentTime >= _attackWaitingThreshold)
            {
                Path.FenceSocket.Fence.OnTakeDamage(_attackDamage);
                _animator.SetTrigger(hitFence);
                _sounds.BrokeFence();
                CurrentTime = 0;
            }

            // Clearing _haveFence makes later updates return early, so the delayed coroutine
            // starts only once.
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
            // The state may have changed during the 2.5 s wait, for example to running, so the
            // enemy moves on to preparing only if it is still at the fence.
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
            // Only the second layer is used while preparing; leaving for return or running
            // restores both layers.
            _agent.UpdateLayer(_statesData.SecondLayer);
            // Damage data is chosen before FindDamageable, which reads its type to choose a wheel
            // or the door.
            _damageData = _statesData.DamageData.GetRandomCarDamage();
            IsAtParking = true;
            FindDamageable();
            // Zero makes the first update run its check at once.
            CurrentTime = 0;
        }

        private void OnPrepareUpdate()
        {
            if (!_foundVehicleOnLot)
            {
                CheckFreeLot();
                return;
            }

            UpdatePositionToVehicle();
        }

        private void CheckFreeLot()
        {
            if (CurrentTime <= 0)
            {
                FindDamageable();
                // While no car is found, the search is retried once per _checkDelay as the enemy
                // stands still.
                CurrentTime = _checkDelay;
            }
            
            _animator.SetFloat(locomotionSpeed, 0);
            CurrentTime -= Time.deltaTime;
        }

        private void UpdatePositionToVehicle()
        {
            if (CurrentTime <= 0)
            {
                // Checked once per _checkDelay. A car that has left restarts the search. A target
                // that moved more than 1 unit from the destination gets a new destination.
                // Otherwise the enemy starts damaging once its finder is within 2 units of the
                // target.
                if ((!_necessaryLot.IsVehicleOnPlace)||(_necessaryLot.ParkedVehicle == null))
                {
                    _foundVehicleOnLot = false;
                }
                else if ((_damageable.position - _agent.destination).sqrMagnitude > Threshold)
                {
                    _agent.destination = _damageable.position;
                }
                else if (Vector3.Distance(_destinationFinder.position, _damageable.position) <= 2f)
                {
                    SetState(EnemyState.DAMAGE);
                }

                CurrentTime = _checkDelay;
            }
            
            _animator.SetFloat(locomotionSpeed, NormalizedSpeed);
            CurrentTime -= Time.deltaTime;
        }

        private void FindDamageable()
        {
            // Cars that are already damaged are skipped, leaving _foundVehicleOnLot unchanged so
            // the search repeats.
            _necessaryLot = ServiceLocator.Get<IParkingLotManager>().GetOccupiedLot();

            if (_necessaryLot == null)
            {
                _foundVehicleOnLot = false;
                return;
            }

            if (!_necessaryLot.IsVehicleOnPlace)
            {
                return;
            }

            if (_necessaryLot.ParkedVehicle == null)
            {
                return;
            }

            if (_necessaryLot.ParkedVehicle.IsDamaged)
            {
                return;
            }

            _foundVehicleOnLot = true;

            if (_damageData.Type == CarDamageType.WheelDamage)
            {
                // One of four wheels, index 0 to 3, chosen at random.
                _damageable = _necessaryLot.ParkedVehicle.WheelsTr.Wheels[UnityEngine.Random.Range(0, 4)];
            }
            else
            {
                _damageable = _necessaryLot.ParkedVehicle.VehicleDoor.transform;
            }

            _agent.destination = _damageable.position;
        }

        private void OnPrepareExit()
        {
            CurrentTime = 0;
            _animator.SetFloat(locomotionSpeed, 0);
        }

        private void OnDamageEnter()
        {
            _agent.enabled = false;

            // If the car is gone by now, the state falls back to preparing before any sound, alarm
            // or animation starts.
            if (!CheckAvailableVehicle())
            {
                return;
            }

            _sounds.BrokeWheel();
            _necessaryLot.ParkedVehicle.ToggleAlarm(true);
            _animator.SetBool(WreckCar ,true);
        }

        private void OnDamageUpdate()
        {
            CurrentTime += Time.deltaTime;
            // Checked every frame, so a car that leaves mid-attack sends the enemy back to
            // preparing.
            CheckAvailableVehicle();
            
            if (CurrentTime >= _damageDuration)
            {
                if (!CheckAvailableVehicle())
                {
                    return;
                }

                // After _damageDuration seconds (3 by default) the car is damaged once and the
                // enemy starts its return.
                _necessaryLot.ParkedVehicle.Damage(transform.position, _damageData);
                
                if (_damageData.Type == CarDamageType.WheelDamage)
                {
                    _wheelView.Enable();
                }
                else
                {
                    // The door view is tinted with the colour chosen in the damage data before it
                    // is shown.
                    _doorView.GetComponent<MaterialColorPicker>().SetVehicleMaterial(_damageData.DoorColor.Material);
                    _doorView.Enable();
                }

                SetState(EnemyState.RETURN);
            }
        }

        private bool CheckAvailableVehicle()
        {
            // Uses the vehicle's bool conversion; when that is false the enemy goes back to
            // preparing to look for another car.
            var isAvailable = (bool)_necessaryLot.ParkedVehicle;
            
            if (!isAvailable)
            {
                SetState(EnemyState.PREPARE_TO_DAMAGE);
            }

            return isAvailable;
        }

        private void OnDamageExit()
        {
            _sounds.StopAnySound();
            _agent.enabled = true;
            // Runs on every exit, including the fallback when the car is gone, so the alarm is
            // stopped only on a car that is still there.
            if (_necessaryLot.ParkedVehicle)
                _necessaryLot.ParkedVehicle.ToggleAlarm(false);
            _animator.SetBool(WreckCar , false);
        }

        private void OnReturnEnter()
        {
            IsAtParking = false;
            // Both layers are allowed again for the way back, replacing the single layer set while
            // approaching or preparing.
            _agent.SetNavMeshAgentLayers(new List<string>
            {
                _statesData.FirstLayer, _statesData.SecondLayer
            });
            _wasArrivedAtDestination = false;
            _agent.destination = InitialPosition;
        }

        private void OnReturnUpdate()
        {
            if (_wasArrivedAtDestination)
            {
                return;
            }

            // Uses a looser 2-unit arrival radius than the 1-unit radius at the entry point.
            if (Vector3.Distance(transform.position, InitialPosition) > 2f)
            {
                var speed = NormalizedSpeed < 0.05f ? 0f : Mathf.Clamp(NormalizedSpeed, 0.1f, 1f);
                _animator.SetFloat(locomotionSpeed, speed);
            }
            else
            {
                _wasArrivedAtDestination = true;
                // Deactivation comes before FinishVandalism, so the callback runs with this enemy
                // already inactive.
                this.gameObject.SetActive(false);
                FinishVandalism?.Invoke();
            }
        }

        private void OnReturnExit()
        {
        }

        private void OnRunningEnter()
        {
            IsAtParking = false;
            _agent.SetNavMeshAgentLayers(new List<string>
            {
                _statesData.FirstLayer, _statesData.SecondLayer
            });
            // Fleeing uses a fixed speed of 6, and the update feeds the animator 2, above the 0 to
            // 1 range used when walking.
            _agent.speed = 6f;
            _wasArrivedAtDestination = false;
            _agent.destination = InitialPosition;
        }

        private void OnRunningUpdate()
        {
            if (_wasArrivedAtDestination)
            {
                return;
            }

            if (Vector3.Distance(transform.position, InitialPosition) > 2f)
            {
                _animator.SetFloat(locomotionSpeed, 2);
            }
            else
            {
                _wasArrivedAtDestination = true;
                this.gameObject.SetActive(false);
                FinishVandalism?.Invoke();
            }
        }

        private void OnRunningExit()
        {
        }
    }
}
