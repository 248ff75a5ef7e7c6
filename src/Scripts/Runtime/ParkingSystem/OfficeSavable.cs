/*
 * Serializable save record of an office's ID and its purchase flag.
 */
namespace _Project.Scripts.Runtime.ParkingSystem
{
    [System.Serializable]
    public struct OfficeSavable
    {
        public int ID;
        public bool IsPurchased;
    }
}
