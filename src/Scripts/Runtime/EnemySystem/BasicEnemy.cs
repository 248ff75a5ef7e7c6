/*
 * Abstract base for enemy state machines keyed by EnemyState. It holds the serialized index, state
 * data, sounds, navigation agent, animator and triggers, plus manager, path, finish-callback and
 * timing fields that subclasses share. Subclasses supply Initialize, Run, CanBeSpawned and
 * IsAtParking. EnemiesManager calls Initialize with its finish callback, and EnemiesFabric reads
 * Index and CanBeSpawned.
 */
using _Project.Scripts.Runtime.Common;
using System;
using UnityEngine;
using UnityEngine.AI;

namespace _Project.Scripts.Runtime.EnemySystem
{
    public abstract class BasicEnemy : BaseStateMachine<EnemyState>
    {
        /// <summary>
        /// EnemiesFabric.SpawnEnemyByIndex takes the first prefab whose Index matches, so a prefab
        /// that repeats an earlier value can't be reached by index.
        /// </summary>
        [SerializeField] private int _index;
        [SerializeField] protected EnemyStatesData _statesData;
        [SerializeField] protected EnemySounds _sounds;

        [SerializeField] protected NavMeshAgent _agent;
        [SerializeField] protected Animator _animator;
        [SerializeField] protected EnemyTrigger _trigger;
        [SerializeField] protected EnemyTemporaryTrigger _temporaryTrigger;

        protected IEnemiesManager EnemiesManager;

        protected EnemyPath Path;
        protected Action FinishVandalism;

        protected Vector3 InitialPosition;
        protected Vector3 MoveToPoint;
        protected float CurrentTime;
        public int Index => _index;

        protected static readonly int locomotionSpeed = Animator.StringToHash("LocomotionSpeed");
        protected static readonly int hitFence = Animator.StringToHash("HitFence");

        public abstract bool IsAtParking { get; protected set; }

        /// <summary>
        /// EnemiesManager passes a callback that destroys this enemy and restarts the spawn wait.
        /// </summary>
        public abstract void Initialize(Action onFinish);

        public abstract bool CanBeSpawned();

        public abstract void Run();
    }
}
