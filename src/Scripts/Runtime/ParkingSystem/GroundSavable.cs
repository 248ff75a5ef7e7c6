/*
 * Serializable save record of a ground's ID and its purchase flag.
 */
namespace _Project.Scripts.Runtime.ParkingSystem
{
  [System.Serializable]
  public struct GroundSavable
  {
    public int ID;
    public bool IsPurchased;
  }
}
