/*
 * Serializable save record of a floor's ID and its purchase flag.
 */
namespace _Project.Scripts.Runtime.ParkingSystem
{
  [System.Serializable]
  public struct FloorSavable
  {
    public int ID;
    public bool IsPurchased;
  }
}
