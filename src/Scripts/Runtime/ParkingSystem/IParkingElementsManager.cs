using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;

namespace _Project.Scripts.Runtime.ParkingSystem
{
  public interface IParkingElementsManager
  {
    /// <summary>
    /// Does nothing if the vehicle belongs to no active element.
    /// </summary>
    public void DestroyVehicle(VehicleElement vehicle);
    bool AnyVehicleExitFromParking();
  }
}
