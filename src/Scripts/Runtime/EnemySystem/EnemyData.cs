/*
 * Serializable enemy-manager settings: the rate refresh delay in seconds, the spawn points and the
 * graffiti spots. GetRandomSpawnPoint picks uniformly and throws when SpawnPoints is empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Runtime.EnemySystem
{
    [System.Serializable]
    public class EnemyData
    {
        public float CheckingPercentageDelay = 60;
        public List<Transform> SpawnPoints = new List<Transform>();
        public List<GraffitiData> Grafitti = new List<GraffitiData>();

        public Transform GetRandomSpawnPoint()
        {
            return SpawnPoints[Random.Range(0, SpawnPoints.Count)];
        }
    }
}
