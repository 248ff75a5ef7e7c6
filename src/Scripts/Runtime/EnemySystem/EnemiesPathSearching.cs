/*
 * Finds fence sockets for enemies across four parking areas. Only areas that the upgrades manager
 * reports as purchased count. _emptyPlaces is indexed by area number, so it needs at least
 * ParkingAreas entries. GetEnemyPath prefers an unbuilt socket in the lowest purchased area that
 * has one; if there is none, it picks a random socket in the lowest purchased area. The upgrades
 * manager is fetched in Awake, so these queries need Awake to have run.
 */
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;
using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Runtime.EnemySystem
{
    public class EnemiesPathSearching : MonoBehaviour
    {
        [SerializeField] private List<EmptyPlaces> _emptyPlaces = new();

        private IParkingUpgradesManager _parkingUpgradesManager;
        
        /// <summary>
        /// Bounds the counting and path loops. GetAllFences instead walks the whole list, purchased
        /// or not.
        /// </summary>
        private const int ParkingAreas = 4;

        private void Awake()
        {
            _parkingUpgradesManager = ServiceLocator.Get<IParkingUpgradesManager>();
        }

        public List<EmptyFencePlace> GetAllFences()
        {
            var fences = new List<EmptyFencePlace>();
            foreach (var item in _emptyPlaces)
            {
                item.EmptyFences.ForEach(x => fences.Add(x));
            }

            return fences;
        }

        /// <summary>
        /// Counts every socket in purchased areas, built or not. For example, purchased areas with
        /// 3 and 2 sockets give 5.
        /// </summary>
        public int GetTotalAvailableFences()
        {
            var counter = 0;
            for (var i = 0; i < ParkingAreas; i++)
            {
                if (IsZoneAvailable(i))
                {
                    for (var j = 0; j < _emptyPlaces[i].EmptyFences.Count; j++)
                    {
                        counter++;
                    }
                }
            }

            return counter;
        }

        /// <summary>
        /// Same walk as GetTotalAvailableFences, but counts only sockets that have a Fence
        /// assigned.
        /// </summary>
        public int GetBuiltFences()
        {
            var counter = 0;
            for (var i = 0; i < ParkingAreas; i++)
            {
                if (IsZoneAvailable(i))
                {
                    for (var j = 0; j < _emptyPlaces[i].EmptyFences.Count; j++)
                    {
                        if (_emptyPlaces[i].EmptyFences[j].Fence != null)
                        {
                            counter++;
                        }
                    }
                }
            }

            return counter;
        }

        /// <summary>
        /// Returns true at the first purchased area holding a socket without a fence.
        /// </summary>
        public bool IsEmptyPlaces()
        {
            for (var i = 0; i < ParkingAreas; i++)
            {
                if (IsZoneAvailable(i))
                {
                    var place = GetEmptyPlace(i);
                    if (place == null) continue;

                    if (place.Fence == null) return true;
                }
            }

            return false;
        }

        public EnemyPath GetEnemyPath()
        {
            var path = new EnemyPath();
            
            for (var i = 0; i < ParkingAreas; i++)
            {
                if (IsZoneAvailable(i))
                {
                    // List.Find returns the first unbuilt socket in list order, or null when the
                    // area is fully built.
                    var place = GetRandomEmptyPlace(i);
                    if (place == null) continue;

                    if (place.Fence == null)
                    {
                        return new EnemyPath
                        {
                            Enter = place.GetClosestEntryPoint(),
                            FenceSocket = place,
                        };
                    }
                }
            }

            // Reached only when no purchased area has an unbuilt socket. It takes a random socket
            // from the first purchased area; an area with an empty socket list throws here.
            for (var i = 0; i < ParkingAreas; i++)
            {
                if (IsZoneAvailable(i))
                {
                    var place = _emptyPlaces[i].EmptyFences[Random.Range(0, _emptyPlaces[i].EmptyFences.Count)];
                    
                    path.Enter = place.GetClosestEntryPoint();
                    path.FenceSocket = place;
                    break;

                }
            }

            // With no purchased area, this is the EnemyPath created at the top with nothing
            // assigned.
            return path;
        }

        bool IsZoneAvailable(int zoneIndex)
        {
            // The zone index is passed straight through as the parking area index.
            return _parkingUpgradesManager.IsParkingAreaPurchased(zoneIndex);
        }

        EmptyFencePlace GetEmptyPlace(int zoneIndex)
        {
            foreach (var place in _emptyPlaces[zoneIndex].EmptyFences)
            {
                if (place.Fence == null)
                    return place;
            }

            return null;
        }

        EmptyFencePlace GetRandomEmptyPlace(int zoneIndex)
        {
            return _emptyPlaces[zoneIndex].EmptyFences.Find(x => x.Fence == null);
        }
    }
}
