/*
 * ScriptableObject list of enemy prefabs that instantiates one at random or by Index, checks
 * spawnability and destroys spawned enemies.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Runtime.EnemySystem
{
    [CreateAssetMenu(menuName = "Configs/Utils/EnemiesFabric", fileName = "EnemiesFabric")]
    public class EnemiesFabric : ScriptableObject
    {
        [SerializeField] private List<BasicEnemy> _enemies;

        public BasicEnemy SpawnRandomEnemy()
        {
            // Range(int, int) excludes its upper bound, so every list entry can be picked.
            return Instantiate(_enemies[Random.Range(0, _enemies.Count)]);
        }

        public BasicEnemy SpawnEnemyByIndex(int index)
        {
            // Find returns null when no prefab has this Index, and Instantiate throws on null.
            return Instantiate(_enemies.Find(x => x.Index == index));
        }

        /// <summary>
        /// Indexes by list position, not by Index; EnemiesManager relies on the default 0.
        /// </summary>
        public bool CanSpawnEnemy(int enemyIndex = 0)
        {
            return _enemies[enemyIndex].CanBeSpawned();
        }

        public int GetRandomEnemyIndex()
        {
            return _enemies[Random.Range(0, _enemies.Count)].Index;
        }

        public void DestroyEnemy(BasicEnemy enemy)
        {
            Destroy(enemy.gameObject);
        }
    }
}
