/*
 * Serializable root of the parking save data, holding arrays of area, floor, office and sidewalk
 * records.
 */
namespace _Project.Scripts.Runtime.ParkingSystem
{
    [System.Serializable]
    public struct ParkingSavable
    {
        public AreaSavable[] Areas;
        public FloorSavable[] Floors;
        public OfficeSavable[] Office;
        public SidewalkSavable[] Sidewalk;
    }
}
