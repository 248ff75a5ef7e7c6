/*
 * Serializable save record of a parking area: its ID, its purchase flag, and nested ground and
 * road records.
 */
namespace _Project.Scripts.Runtime.ParkingSystem
{
    [System.Serializable]
    public struct AreaSavable
    {
        public int ID;
        public bool AreaPurchased;
        public GroundSavable[] Grounds;
        public RoadSavable[] Roads;
    }
}
