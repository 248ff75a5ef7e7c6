/*
 * Serializable settings groups for the parking manager: the spline points where cars spawn, leave
 * and are removed, the points characters walk to, and reputation-scaled ranges for spawn rate and
 * waiting time.
 */
using System;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Runtime.ParkingSystem
{
  [Serializable]
  public class TrafficGlobalPoints
  {
    public SplinePoint SpawnPoint;
    public SplinePoint ParkingExitPoint;
    public SplinePoint DestroyPoint;
  }

  [Serializable]
  public class CharactersGlobalPoints
  {
    public List<Transform> MovingPoints = new List<Transform>();
  }
  
  [System.Serializable]
  public class VehiclesApparitionRate
  {
    /// <summary>
    /// Measured in cars per minute. The manager turns the rate into a delay of 60 / rate seconds.
    /// </summary>
    public float MinimumRate = 1;
    public float MaximumRate = 20f;
    public float ReputationCoefficient = 0.02f;
  }
  
  [System.Serializable]
  public class VehiclesWaitingRate
  {
    /// <summary>
    /// Measured in game hours. It also serves as the lower bound of the random waiting time.
    /// </summary>
    public float MinimumWaiting = 1;
    public float MaximumWaiting = 48f;
    public float ReputationCoefficient = 0.02f;
  }
}
