/*
 * Serializable save record of a sidewalk's ID and its purchase flag.
 */
namespace _Project.Scripts.Runtime.ParkingSystem
{
    [System.Serializable]
    public struct SidewalkSavable
    {
        public int ID;
        public bool IsPurchased;
    }
}
