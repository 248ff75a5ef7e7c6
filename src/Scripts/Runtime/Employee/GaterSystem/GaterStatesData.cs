/*
 * Serializable state data for the gate states. It adds nothing to WorkerStatesData except its own
 * type.
 */
using System;
using _Project.Scripts.Runtime.ParkingSystem;
using _Project.Scripts.Runtime.TrafficSystem.RoadPassing;
using _Project.Scripts.Runtime.Employee.States;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.GaterSystem
{
    [Serializable]
    public class GaterStatesData : WorkerStatesData
    {
    }
}
