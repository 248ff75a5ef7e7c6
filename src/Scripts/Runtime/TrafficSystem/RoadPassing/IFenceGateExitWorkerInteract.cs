using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.RoadPassing
{
    /// <summary>
    /// The exit gate as the gate operator sees it: where to stand, the gate's state, opening and
    /// closing it, and the car that waits to pay.
    /// </summary>
    public interface IFenceGateExitWorkerInteract : IGameService
    {
        FenceGateState GetCurrentState();
        Vector3 GetGateInteractionPosition();
        Quaternion GetGateInteractionRotation();
        Vector3 GetGateCollectMoneyPosition();
        Quaternion GetGateCollectMoneyRotation();
        bool CanStartUseByWorker(GameObject worker);
        void StartUseByWorker(GameObject worker);
        void OpenByWorker();
        void CloseByWorker();
        bool TryGetPayVehicle(out IGateVehicleUser gateVehicleUser);
    }
}
