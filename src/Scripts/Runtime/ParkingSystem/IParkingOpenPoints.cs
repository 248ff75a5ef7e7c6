namespace _Project.Scripts.Runtime.ParkingSystem
{
  public interface IParkingOpenPoints
  {
    /// <summary>
    /// Points of the highest purchased area.
    /// </summary>
    public ParkingPoint GetLastParkingPoints();
  }
}
