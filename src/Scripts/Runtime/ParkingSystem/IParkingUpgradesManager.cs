/*
 * Game service for buying parking upgrades: areas, grounds and roads inside an area, offices,
 * sidewalks and floors. Each kind has the same set of calls: a TryGet lookup, Purchase,
 * IsPurchased, a linear-unlock check, a reputation-level check and a reputation amount. Grounds
 * and roads are addressed by an area ID together with their own ID. Office level and storage size
 * are global queries that take no ID.
 */
using System;
using _Project.Scripts.Runtime.ParkingSystem.UpgradesSystem;
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.ParkingSystem
{
    public interface IParkingUpgradesManager : IGameService
    {
        /// <summary>
        /// This is a settable callback property, so assigning it with = replaces any earlier
        /// handlers.
        /// </summary>
        Action OnParkingUpgrade { get; set; }
        bool TryGetParkingArea(int areaID, out ParkingArea area);
        int GetMaxPurchasedAreaID();
        void PurchaseParkingArea(int areaID);
        bool IsParkingAreaPurchased(int areaID);
        bool IsParkingAreaLinearUnlocked(int areaID);
        bool IsParkingAreaReputationLevelUnlocked(int areaID);
        int GetParkingAreaReputationAmount(int areaID);
        /// <summary>
        /// It takes both IDs, matching AreaSavable, which nests GroundSavable and RoadSavable
        /// records under one area.
        /// </summary>
        bool TryGetParkingAreaGround(int areaID, int groundID, out ParkingGroundUpgradable ground);
        void PurchaseParkingAreaGround(int areaID, int groundID);
        bool IsParkingAreaGroundPurchased(int areaID, int groundID);
        bool IsParkingAreaGroundLinearUnlocked(int areaID, int groundID);
        bool IsParkingAreaGroundReputationLevelUnlocked(int areaID, int groundID);
        int GetParkingAreaGroundReputationAmount(int areaID, int groundID);
        bool TryGetParkingAreaRoad(int areaID, int roadID, out ParkingRoadUpgradable road);
        void PurchaseParkingAreaRoad(int areaID, int roadID);
        bool IsParkingAreaRoadPurchased(int areaID, int roadID);
        bool IsParkingAreaRoadLinearUnlocked(int areaID, int roadID);
        bool IsParkingAreaRoadReputationLevelUnlocked(int areaID, int roadID);
        int GetParkingAreaRoadReputationAmount(int areaID, int roadID);
        bool TryGetOffice(int officeID, out ParkingOffice office);
        void PurchaseOffice(int officeID);
        bool IsOfficePurchased(int officeID);
        bool IsOfficeLinearUnlocked(int officeID);
        bool IsOfficeReputationLevelUnlocked(int officeID);
        int GetOfficeReputationAmount(int officeID);
        /// <summary>
        /// Unlike the per-office queries above, this takes no office ID.
        /// </summary>
        int GetOfficeLevel();
        bool TryGetSidewalk(int sidewalkID, out ParkingSidewalkUpgradable sidewalkUpgradable);
        void PurchaseSidewalk(int sidewalkID);
        bool IsSidewalkPurchased(int sidewalkID);
        bool IsSidewalkLinearUnlocked(int sidewalkID);
        bool IsSidewalkReputationLevelUnlocked(int sidewalkID);
        int GetSidewalkReputationAmount(int sidewalkID);
        bool TryGetFloor(int floorID, out ParkingFloor floor);
        /// <summary>
        /// The floor methods name their parameter floorId, while TryGetFloor uses floorID; named
        /// arguments must match each spelling exactly.
        /// </summary>
        void PurchaseFloor(int floorId);
        bool IsFloorPurchased(int floorId);
        bool IsFloorLinearUnlocked(int floorId);
        bool IsFloorReputationLevelUnlocked(int floorId);
        int GetFloorReputationAmount(int floorId);
        int GetStorageSize();
    }
}
