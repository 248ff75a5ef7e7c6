using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.TrafficSystem.RoadPassing
{
    /// <summary>
    /// The exit gate as the leaving cars see it: whether they may pass and whether the gate takes
    /// the fee itself.
    /// </summary>
    public interface IFenceGateExit : IGameService
    {
        bool TryInstantPass(IGateVehicleUser vehicle);
        bool TryPass(IGateVehicleUser vehicle);
        bool IsAutomaticPay();
        void RemoveVehicle(IGateVehicleUser vehicle);
    }
}
