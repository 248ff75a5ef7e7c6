using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.ParkingSystem
{
    public interface IParkingOpenPoints : IGameService
    {
        ParkingPoint GetLastParkingPoints();
    }
}
