/*
 * Spawns at most one enemy at a time. A coroutine adds frame time until it reaches the apparition
 * rate read from the security system. It then spawns a random enemy at a random spawn point,
 * provided the fabric allows it and some graffiti is unoccupied. The rate is re-read every
 * CheckingPercentageDelay seconds. The enemy receives OnFinishEnemyMission, which destroys it,
 * clears the active flag and restarts the wait.
 */
using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo;
using System;
using System.Collections;
using System.Linq;
using Template.Scripts.LocatorServices;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _Project.Scripts.Runtime.EnemySystem
{
    public class EnemiesManager : MonoBehaviour, IEnemiesManager, IGameService
    {
        [SerializeField] private EnemyData _data;
        [SerializeField] private EnemiesFabric _enemies;
        [SerializeField] private EnemiesPathSearching _enemiesPath;
        private BasicEnemy _currentEnemy;

        private ISecuritySystem _securitySystem;
        private float _waitingForEnemyTime;
        private float _currentWaitingTime;
        private float _nextCheckTime;
        private bool _isActiveEnemy;
        public bool IsEmptyFencePlaces => _enemiesPath.IsEmptyPlaces();
        public EnemyPath EnemyPath => _enemiesPath.GetEnemyPath();

        private void Start()
        {
            _securitySystem = ServiceLocator.Get<ISecuritySystem>();
            
            // Started only after the security system is fetched, because the loop reads it on its
            // first pass.
            StartCoroutine(WaitingForEnemiesRoutine());
        }


        [SerializeField] private HomelessEnemy _testHomeless;

        /// <summary>
        /// Editor button that spawns the test prefab with the same placement as CreateEnemy,
        /// skipping every CheckEnemy condition.
        /// </summary>
        [Plugins.EditorAttributes.Button]
        public void Find()
        {
            _isActiveEnemy = true;
            _currentEnemy = Instantiate(_testHomeless);
            var point = _data.GetRandomSpawnPoint();
            _currentEnemy.transform.position = point.position + (Vector3.up); 
            _currentEnemy.transform.rotation = point.rotation;
            _currentEnemy.Initialize(OnFinishEnemyMission);
        }
        
        IEnumerator WaitingForEnemiesRoutine()
        {
            yield return new WaitForSeconds(0.1f);
            while (true)
            {
                // This waits one frame but then falls through to the checks below. CheckEnemy is
                // what refuses to spawn while an enemy is active.
                if (_isActiveEnemy)
                {
                    yield return null;
                }

                // _nextCheckTime starts at 0, so the rate is read on the first pass. After that,
                // with the default delay of 60, it is re-read once a minute.
                if (_nextCheckTime < Time.time)
                {
                    _waitingForEnemyTime = _securitySystem.GetEnemyApparitionRate();
                    _nextCheckTime = Time.time + _data.CheckingPercentageDelay;
                }

                // The counter resets after every check, whether or not an enemy spawned.
                if (_currentWaitingTime >= _waitingForEnemyTime)
                {
                    CheckEnemy();
                    _currentWaitingTime = 0;
                }
                
                _currentWaitingTime += Time.deltaTime;
                yield return null;
            }
        }

        private void CheckEnemy()
        {
            if (_isActiveEnemy)
                return;
            
            if (!_enemies.CanSpawnEnemy())
                return;
            
            // Needs one graffiti with IsOccupied false. Unlike GetGraffitiData, this check ignores
            // CanInteract.
            if (_data.Grafitti.Find(x => x.IsOccupied == false) == null)
                return;

            CreateEnemy();
        }

        private void CreateEnemy()
        {
            // Set before spawning so that no second enemy is created until OnFinishEnemyMission
            // clears it.
            _isActiveEnemy = true;
            _currentEnemy = _enemies.SpawnRandomEnemy();
            var point = _data.GetRandomSpawnPoint();
            // Placed one unit above the spawn point.
            _currentEnemy.transform.position = point.position + (Vector3.up); 
            _currentEnemy.transform.rotation = point.rotation;
            _currentEnemy.Initialize(OnFinishEnemyMission);
        }

        public GraffitiData GetGraffitiData()
        {
            return _data.Grafitti.Find(x => x.IsOccupied == false && x.CanInteract == true);
        }

        public bool IsEmptyGraffiti()
        {
            return _data.Grafitti.FirstOrDefault(x => x.IsOccupied == false && x.CanInteract == true) != null;
        }

        /// <summary>
        /// Re-reads the rate and zeroes the counter, so the next spawn waits a full period counted
        /// from this moment.
        /// </summary>
        private void OnFinishEnemyMission()
        {
            _isActiveEnemy = false;
            
            _enemies.DestroyEnemy(_currentEnemy);
            _waitingForEnemyTime = _securitySystem.GetEnemyApparitionRate();
            _nextCheckTime = Time.time + _data.CheckingPercentageDelay;
            _currentWaitingTime = 0;
        }
    }
}
