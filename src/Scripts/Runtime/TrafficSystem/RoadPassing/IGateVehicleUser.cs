using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.RoadPassing
{
    /// <summary>
    /// A car queued at the exit gate, which pays its fee there.
    /// </summary>
    public interface IGateVehicleUser
    {
        Vector3 VehiclePosition { get; }
        Transform GetPayPosition { get; }
        bool ReadyToPay();
        void GetMoney();
    }
}
