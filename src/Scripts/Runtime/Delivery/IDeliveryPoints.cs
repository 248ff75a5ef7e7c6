/*
 * Game service exposing four read-only spline points for deliveries: spawn, storage entry, storage
 * exit and base.
 */
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.Delivery
{
    public interface IDeliveryPoints : IGameService
    {
        SplinePoint SpawnPoint { get; }
        SplinePoint StorageEntryPoint { get; }
        SplinePoint StorageExitPoint { get; }
        SplinePoint BasePoint { get; }
    }
}
