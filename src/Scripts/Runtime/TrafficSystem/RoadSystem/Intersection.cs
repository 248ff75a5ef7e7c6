/*
 * Defines a road junction as entry splines, each linked to possible exit splines. It registers
 * these links with the scene's TrafficManager in Awake and gives a random exit to callers arriving
 * on a listed entry. It can also act as a time lock: with blocking enabled, each successful pass
 * closes the junction for _blockTime seconds. Scene-view gizmos draw its footprint and arrows from
 * the end of each entry to the start of each exit.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using _Project.Scripts.Utils;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.RoadSystem
{
    public class Intersection : MonoBehaviour
    {
        [SerializeField] private float size = 1;
        [SerializeField] private bool _canBlock = false;
        [SerializeField] private float _blockTime = 2f;
        [SerializeField] private List<IntersectionConnection> _connections;
        
        private float _endBlockTime;

        private void Awake()
        {
            // Requires a TrafficManager in the scene. Registering here fills the manager's lookups
            // before anything asks them for routes.
            TrafficManager trafficManager = FindObjectOfType<TrafficManager>();
            trafficManager.AddIntersectionData(this, _connections);
        }
        
        public bool TryPass()
        {
            if (!_canBlock)
            {
                return true;
            }
            // Strictly greater, so the junction opens again exactly when Time.time reaches the
            // stored end time.
            if (_endBlockTime > Time.time)
            {
                return false;
            }
            
            // The caller that gets true starts a new window. For example, a pass at Time.time 10
            // with _blockTime 2 makes calls return false until time reaches 12.
            _endBlockTime = Time.time + _blockTime;
            return true;
        }

		public List<IntersectionConnection> GetAllConnections()
		{
			return _connections;
		}
		public Spline GetRandomExit(Spline entry)
		{
			// If several connections share this entry, only the first one is used.
			IntersectionConnection connection = _connections.FirstOrDefault(x => x.Entry == entry);
			if (connection == null)
			{
				return null;
			}
			// Random.Range with int arguments excludes the upper bound, so any index from 0 to
			// Count-1 can be chosen.
			return connection.Exit[Random.Range(0, connection.Exit.Count)];
		}
        
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.blue;
            Vector3 size = new Vector3(this.size, 1f, this.size);
            Gizmos.DrawWireCube(transform.position, size);
            
            Gizmos.color = Color.green;
            foreach(IntersectionConnection connection in _connections)
			{
				Spline entry = connection.Entry;
				List<Spline> exits = connection.Exit;
				// Skips connections with no entry or no exits, so half-configured data draws
				// nothing. The Unity null comparison also skips destroyed splines.
				if (!(entry == null) && exits != null && exits.Count > 0)
				{
					Vector3 entryEnd = entry.GetPointAtDistance(entry.GetTotalDistance());
					foreach(Spline exit in exits)
					{
						Vector3 exitStart = exit.GetPointAtDistance(0f);
						GizmosUtility.DrawLineWithArrows(entryEnd, exitStart, 0.25f);
					}
				}
			}
        }
    }

    [System.Serializable]
    public class IntersectionConnection
    {
        public Spline Entry;
        public List<Spline> Exit;
    }
}
