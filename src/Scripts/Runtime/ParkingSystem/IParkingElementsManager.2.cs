using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.ParkingSystem
{
  public interface IParkingElementsManager : IGameService
  {
    bool AnyVehicleExitFromParking();
    /// <summary>
    /// Takes the vehicle instance directly rather than an ID.
    /// </summary>
    void DestroyVehicle(VehicleElement vehicle);
  }
}
