using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.ParkingSystem
{
    public interface IParkingLotManager : IGameService
    {
        void AddParkingLot(ParkingLot parkingLot);
        void RemoveParkingLot(ParkingLot parkingLot);
        bool ExistsAvailableLot();
        bool ExistsOccupiedLot();
        /// <summary>
        /// Get methods give no success flag; the Exists methods answer that beforehand.
        /// </summary>
        ParkingLot GetAvailableLot();
        ParkingLot GetOccupiedLot();
        ParkingLot GetRandomAvailableLot();
        /// <summary>
        /// Lookup by ID uses the Try form instead.
        /// </summary>
        bool TryGetParkingLotById(int lotID, out ParkingLot parkingLot);
    }
}
