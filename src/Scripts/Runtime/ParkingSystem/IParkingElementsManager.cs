/*
 * Service contract that reports vehicles leaving the parking and removes a given vehicle.
 */
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.ParkingSystem
{
  public interface IParkingElementsManager : IGameService
  {
    bool AnyVehicleExitFromParking();
    void DestroyVehicle(VehicleElement vehicle);
  }
}
