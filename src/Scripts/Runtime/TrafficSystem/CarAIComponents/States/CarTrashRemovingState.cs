/*
 * A car state that adds nothing to CarState, so it runs only the inherited behaviour.
 */
using _Project.Scripts.Runtime.Storage;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using _Project.Scripts.Runtime.TrafficSystem.VehicleController;
using RenvaVo;
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.States
{
    public class CarTrashRemovingState : CarState
    {
    }
}
