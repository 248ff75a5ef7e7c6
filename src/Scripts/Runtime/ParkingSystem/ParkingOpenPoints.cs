/*
 * Maps the highest purchased area ID from the upgrades manager to a start and end transform pair
 * kept in a serialized list.
 */
using System.Collections.Generic;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.ParkingSystem
{
  public class ParkingOpenPoints : MonoBehaviour, IParkingOpenPoints, IGameService
  {
    [SerializeField] ParkingUpgradesManager _upgradesManager;
    
    [SerializeField] private List<ParkingPoint> _parkingPoints = new List<ParkingPoint>();

    public ParkingPoint GetLastParkingPoints()
    {
      // The ID is used directly as a list index, so the list needs an entry for every ID from 0 up
      // to the highest.
      int maxAreaID = _upgradesManager.GetMaxPurchasedAreaID();
      return _parkingPoints[maxAreaID];
    }
  }

  [System.Serializable]
  public class ParkingPoint
  {
    public Transform StartPoint;
    public Transform EndPoint;
  }
}
