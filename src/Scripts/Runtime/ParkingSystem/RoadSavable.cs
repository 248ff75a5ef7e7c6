/*
 * Serializable save record of a road's ID and its purchase flag.
 */
namespace _Project.Scripts.Runtime.ParkingSystem
{
  [System.Serializable]
  public struct RoadSavable
  {
    public int ID;
    public bool IsPurchased;
  }
}
