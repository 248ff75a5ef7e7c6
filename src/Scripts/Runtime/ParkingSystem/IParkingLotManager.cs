namespace _Project.Scripts.Runtime.ParkingSystem
{
  public interface IParkingLotManager
  {
    /// <summary>
    /// Adding twice or removing an unknown lot is ignored.
    /// </summary>
    public void AddParkingLot(ParkingLot parkingLot);

    public void RemoveParkingLot(ParkingLot parkingLot);

    public bool ExistsAvailableLot();

    public bool ExistsOccupiedLot();

    public ParkingLot GetAvailableLot();

    public ParkingLot GetOccupiedLot();

    public ParkingLot GetRandomAvailableLot();

    public bool TryGetParkingLotById(int lotID, out ParkingLot parkingLot);
  }
}
