/*
 * Service contract for registering placed lots and finding free or occupied ones: the first match,
 * a random one, or one by its index.
 */
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.ParkingSystem
{
    public interface IParkingLotManager : IGameService
    {
        void AddParkingLot(ParkingLot parkingLot);
        void RemoveParkingLot(ParkingLot parkingLot);
        bool ExistsAvailableLot();
        bool ExistsOccupiedLot();
        ParkingLot GetAvailableLot();
        ParkingLot GetOccupiedLot();
        ParkingLot GetRandomAvailableLot();
        bool TryGetParkingLotById(int lotID, out ParkingLot parkingLot);
    }
}
