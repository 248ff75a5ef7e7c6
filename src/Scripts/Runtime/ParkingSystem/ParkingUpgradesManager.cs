/*
 * Tracks which parking upgrades are bought and shows them in the scene: areas with their ground
 * and road tiers, floors, offices and sidewalks, all held as lists set in the scene. Each kind
 * follows one pattern. There is a lookup by ID and a purchase that sets the flag, refreshes
 * visuals and subtracts the price through the currency service. There are also checks for whether
 * an item is bought, is unlocked by the item before it, and is unlocked by reputation. Awake
 * fetches both services and builds the visuals unless LoadMembers has already done so. LoadMembers
 * restores flags from the save and reruns that setup; SaveMembers writes each flag paired with its
 * ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem.UpgradesSystem;
using _Project.Scripts.Runtime.ReputationSystem;
using RenvaVo;
using Template.Scripts.LocatorServices;
using UnityEngine;
// ReSharper disable ArrangeNamespaceBody
// ReSharper disable NamespaceStyleDoesNotMatchFileLocation

namespace _Project.Scripts.Runtime.ParkingSystem
{
    public class ParkingUpgradesManager : MonoBehaviour, IParkingUpgradesManager, IGameService, ISaveableComponent
    {
        /// <summary>
        /// Lookups scan these lists by ID, but the "last purchased" queries (offices, grounds,
        /// roads) go by list position, so they return the last bought entry in list order, not the
        /// one with the highest ID.
        /// </summary>
        [SerializeField] private List<ParkingArea> parkingAreas = new List<ParkingArea>();
        [SerializeField] private List<ParkingFloor> parkingFloors = new List<ParkingFloor>();
        [SerializeField] private List<ParkingOffice> parkingOffices = new List<ParkingOffice>();
        [SerializeField] private ParkingSidewalk sidewalk;

        private IReputationManager _reputationManager;
        private ICurrencyManager _currencyManager;
        /// <summary>
        /// Set at the end of LoadMembers so that an Awake running after the load does not rebuild
        /// views over the restored state.
        /// </summary>
        private bool _wasLoaded;

        private void Awake()
        {
            _currencyManager = ServiceLocator.Get<ICurrencyManager>();
            _reputationManager = ServiceLocator.Get<IReputationManager>();

            // The service lookups above run in every case; only the visual setup is skipped,
            // because LoadMembers already ran the same steps with the loaded flags.
            if (_wasLoaded) return;
            
            parkingAreas.ForEach(x => x.Initialize());
            parkingFloors.ForEach(x => x.Initialize());
            // Every office is hidden and then only the last purchased one in list order is
            // initialized, so at most one office view is set up at a time.
            parkingOffices.ForEach(x => x.Disable());

            var maxPurchasedOffice = parkingOffices.LastOrDefault(x => x.IsPurchased == true);

            // Unity's bool conversion is false for a null result, so when no office is bought
            // nothing is initialized.
            if (maxPurchasedOffice)
                maxPurchasedOffice.Initialize();

            sidewalk.Initialize();
        }

        #region REPUTATION
        
        public Action OnParkingUpgrade { get; set; }
        
        #endregion


        #region PARKING AREA

        public bool TryGetParkingArea(int areaID, out ParkingArea area)
        {
            // With duplicate IDs the first match wins; no match leaves area null and returns
            // false.
            area = parkingAreas.FirstOrDefault(x => x.ID == areaID);
            return area != null;
        }

        public int GetMaxPurchasedAreaID()
        {
            // Returns 0 both when area 0 is the last bought area and when none is bought.
            var maxPurchasedArea = parkingAreas.LastOrDefault(x => x.IsPurchased == true);

            return maxPurchasedArea ? maxPurchasedArea.ID : 0;
        }

        public void PurchaseParkingArea(int areaID)
        {
            // Unknown IDs are ignored; no balance check is made here.
            if (!TryGetParkingArea(areaID, out var area)) return;

            area.Purchase();
            // Listeners run after the area is marked bought but before its price is subtracted.
            OnParkingUpgrade?.Invoke();
            
            _currencyManager.SubtractCurrency(area.Price);
        }

        public bool IsParkingAreaPurchased(int areaID)
        {
            return TryGetParkingArea(areaID, out var area) && area.IsPurchased;
        }

        public bool IsParkingAreaLinearUnlocked(int areaID)
        {
            // Area 0 and any negative ID are always open. Area N needs ground 2 and road 2 of area
            // N-1 bought; for example, area 3 checks area 2's ground ID 2 and road ID 2. A missing
            // previous area yields false.
            if (areaID <= 0) return true;

            return IsParkingAreaGroundPurchased(areaID - 1, 2) && IsParkingAreaRoadPurchased(areaID - 1, 2);
        }

        public bool IsParkingAreaReputationLevelUnlocked(int areaID)
        {
            if (!TryGetParkingArea(areaID, out var area)) return false;

            // Area 0 skips the reputation check, but the lookup above still rejects IDs that are
            // not in the list.
            if (areaID == 0) return true;
            
            return _reputationManager.GetMaxReputationLevel() >= area.ReputationNecessary;
        }

        public int GetParkingAreaReputationAmount(int areaID)
        {
            return 0;
        }

        #endregion


        #region GROUND

        public bool TryGetParkingAreaGround(int areaID, int groundID, out ParkingGroundUpgradable ground)
        {
            ground = null;
            if (!TryGetParkingArea(areaID, out var parkingArea)) return false;

            ground = parkingArea.Grounds.FirstOrDefault(x => x.ID == groundID);
            return ground != null;
        }

        public void PurchaseParkingAreaGround(int areaID, int groundID)
        {
            // The second lookup only fetches the area for the refresh; once the ground was found
            // through that area, it succeeds.
            if (!TryGetParkingAreaGround(areaID, groundID, out var ground) || 
                !TryGetParkingArea(areaID, out var parkingArea)) return;

            // The flag must be set before UpdateGrounds, which hides every ground and shows the
            // last purchased one.
            ground.IsPurchased = true;
            parkingArea.UpdateGrounds();
            
            _currencyManager.SubtractCurrency(ground.Price);
        }

        public bool IsParkingAreaGroundPurchased(int areaID, int groundID)
        {
            return TryGetParkingAreaGround(areaID, groundID, out var ground) && ground.IsPurchased;
        }

        public bool IsParkingAreaGroundLinearUnlocked(int areaID, int groundID)
        {
            if (!TryGetParkingAreaGround(areaID, groundID, out _)) return false;
            if (!IsParkingAreaPurchased(areaID)) return false;
            // Ground 0 needs only its area bought; ground N needs ground N-1, so ground 2 opens
            // once ground 1 is bought.
            if (groundID == 0) return true;

            return IsParkingAreaGroundPurchased(areaID, groundID - 1);
        }

        public bool IsParkingAreaGroundReputationLevelUnlocked(int areaID, int groundID)
        {
            if (!TryGetParkingAreaGround(areaID, groundID, out var ground)) return false;
            
            // Unlike areas and offices, ground 0 gets no exemption and is compared against its own
            // ReputationNecessary.
            return ground.ReputationNecessary <= _reputationManager.GetMaxReputationLevel();
        }

        public int GetParkingAreaGroundReputationAmount(int areaID, int groundID)
        {
            if (TryGetParkingAreaGround(areaID, groundID, out var ground)) return ground.Reputation;
            return 0;
        }

        #endregion


        #region ROAD

        public bool TryGetParkingAreaRoad(int areaID, int roadID, out ParkingRoadUpgradable road)
        {
            road = null;
            if (!TryGetParkingArea(areaID, out var parkingArea)) return false;

            road = parkingArea.Roads.FirstOrDefault(x => x.ID == roadID);
            return road != null;

        }

        public void PurchaseParkingAreaRoad(int areaID, int roadID)
        {
            // As with grounds, the area lookup only supplies the area whose roads are refreshed.
            if (!TryGetParkingAreaRoad(areaID, roadID, out var road) || 
                !TryGetParkingArea(areaID, out var parkingArea)) return;

            // Set before UpdateRoads, which shows only the last purchased road tier.
            road.IsPurchased = true;
            parkingArea.UpdateRoads();
            
            _currencyManager.SubtractCurrency(road.Price);
        }

        public bool IsParkingAreaRoadPurchased(int areaID, int roadID)
        {
            return TryGetParkingAreaRoad(areaID, roadID, out var road) && road.IsPurchased;
        }

        public bool IsParkingAreaRoadLinearUnlocked(int areaID, int roadID)
        {
            if (!TryGetParkingAreaRoad(areaID, roadID, out _)) return false;
            if (!IsParkingAreaPurchased(areaID)) return false;
            // Road 0 needs only its area bought; road N needs road N-1.
            if (roadID == 0) return true;
            
            return IsParkingAreaRoadPurchased(areaID, roadID - 1);
        }

        public bool IsParkingAreaRoadReputationLevelUnlocked(int areaID, int roadID)
        {
            if (!TryGetParkingAreaRoad(areaID, roadID, out var road)) return false;
            
            return road.ReputationNecessary <= _reputationManager.GetMaxReputationLevel();
        }

        public int GetParkingAreaRoadReputationAmount(int areaID, int roadID)
        {
            if (TryGetParkingAreaRoad(areaID, roadID, out var road)) return road.Reputation;
            return 0;
        }

        #endregion


        #region SERVICE FIELD

        #region OFFICE

        public bool TryGetOffice(int officeID, out ParkingOffice office)
        {
            office = parkingOffices.FirstOrDefault(x => x.ID == officeID);
            return office != null;
        }

        public void PurchaseOffice(int officeID)
        {
            if (!TryGetOffice(officeID, out var office)) return;
            
            // All offices are hidden before the chosen one is purchased, matching the one-office
            // setup done in Awake.
            parkingOffices.ForEach(x => x.Disable());
            office.Purchase();
            
            _currencyManager.SubtractCurrency(office.Price);
        }

        public bool IsOfficePurchased(int officeID)
        {
           // Office 0 counts as bought even if it is absent from the list. As a result, office 1's
           // linear check passes as soon as office 1 exists.
           return officeID == 0 || TryGetOffice(officeID, out var office) && office.IsPurchased;
        }

        public bool IsOfficeLinearUnlocked(int officeID)
        {
            if (!TryGetOffice(officeID, out _)) return false;
            
            // Existence is checked first, so an unknown ID is locked even when the previous office
            // is bought.
            return officeID <= 0 || IsOfficePurchased(officeID - 1);
        }

        public bool IsOfficeReputationLevelUnlocked(int officeID)
        {
            if (!TryGetOffice(officeID, out var office)) return false;
            
            // Office 0 skips the reputation check but must still be in the list.
            return officeID == 0 || _reputationManager.GetMaxReputationLevel() >= office.ReputationNecessary;
        }

        public int GetOfficeReputationAmount(int officeID)
        {
            if (TryGetOffice(officeID, out var office)) return office.Reputation;
            return 0;
        }

        /// <summary>
        /// Reports the ID of the last purchased office in list order.
        /// </summary>
        public int GetOfficeLevel() => parkingOffices.FindLast(x => x.IsPurchased).ID;

        #endregion


        #region SIDEWALK

        public bool TryGetSidewalk(int sidewalkID, out ParkingSidewalkUpgradable sidewalkUpgradable)
        {
            sidewalkUpgradable = sidewalk.Sidewalks.FirstOrDefault(x => x.ID == sidewalkID);
            return sidewalkUpgradable != null;
        }

        public void PurchaseSidewalk(int sidewalkID)
        {
            if (!TryGetSidewalk(sidewalkID, out var sidewalkUpgradable)) return;
            
            sidewalk.Purchase();
        }

        public bool IsSidewalkPurchased(int sidewalkID)
        {
            if (!TryGetSidewalk(sidewalkID, out var sidewalkUpgradable)) return false;
            
            // Sidewalk 0 or below counts as bought once it exists, so sidewalk 1 is linearly open
            // right away.
            return sidewalkID <= 0 || sidewalkUpgradable.IsPurchased;
        }

        public bool IsSidewalkLinearUnlocked(int sidewalkID)
        {
            if (!TryGetSidewalk(sidewalkID, out var sidewalkUpgradable)) return false;
            
            // Sidewalks are found by ID, so the stored ID equals sidewalkID here.
            return sidewalkUpgradable.ID <= 0 || IsSidewalkPurchased(sidewalkID - 1);
        }

        public bool IsSidewalkReputationLevelUnlocked(int sidewalkID)
        {
            if (!TryGetSidewalk(sidewalkID, out var sidewalkUpgradable)) return false;
            
            // As with offices, the first sidewalk ignores reputation.
            return sidewalkUpgradable.ID <= 0 || _reputationManager.GetMaxReputationLevel() >= sidewalkUpgradable.ReputationNecessary;
        }

        public int GetSidewalkReputationAmount(int sidewalkID)
        {
            if (TryGetSidewalk(sidewalkID, out var sidewalkUpgradable)) return sidewalkUpgradable.Reputation;
            return 0;
        }

        #endregion
        #endregion


        #region FLOOR

        public bool TryGetFloor(int floorID, out ParkingFloor floor)
        {
            floor = parkingFloors.FirstOrDefault(x => x.ID == floorID);
            return floor != null;
        }

        public void PurchaseFloor(int floorId)
        {
            if (!TryGetFloor(floorId, out var floor)) return;
            floor.Purchase();
            
            _currencyManager.SubtractCurrency(floor.Price);
        }

        public bool IsFloorPurchased(int floorId)
        {
            return TryGetFloor(floorId, out var floor) && floor.IsPurchased;
        }

        public bool IsFloorLinearUnlocked(int floorId)
        {
            // Floor 1 never passes this check. Every other floor requires area 3's ground 2 and
            // road 2, sidewalk 2 and office 2. After that, floor 0 opens, and floor N above 0 also
            // needs floor N-1 bought (floor 2 needs floor 1).
            if (floorId == 1) return false;
            
            var isAreaConditionFulfilled = IsParkingAreaGroundPurchased(3, 2) && IsParkingAreaRoadPurchased(3, 2);
            var isServiceConditionFulfilled = IsSidewalkPurchased(2) && IsOfficePurchased(2);
            if (!isAreaConditionFulfilled || !isServiceConditionFulfilled) return false;
            
            if (floorId == 0) return true;
            return IsFloorPurchased(floorId - 1);
        }

        public bool IsFloorReputationLevelUnlocked(int floorId)
        {
            if (!TryGetFloor(floorId, out var floor)) return false;
            
            // Floors have no exemption: every floor compares its own threshold.
            return floor.ReputationNecessary <= _reputationManager.GetMaxReputationLevel();
        }

        public int GetFloorReputationAmount(int floorId)
        {
            if (TryGetFloor(floorId, out var floor)) return floor.Reputation;
            return 0;
        }

        #endregion


        #region SPACE CARS

        /// <summary>
        /// Storage size comes from the last purchased office in list order, the same one
        /// GetOfficeLevel reports.
        /// </summary>
        public int GetStorageSize() => parkingOffices.FindLast(x => x.IsPurchased).StorageSize;
        
        #endregion


        #region SAVE

        public void LoadMembers(object[] members) {
          
            // The save holds a single ParkingSavable at index 0, as SaveMembers writes it.
            var data = (ParkingSavable) members[0];

            foreach (var area in parkingAreas)
            {
                // An area missing from the save, such as one added since, keeps the scene's own
                // flags. Find returns default when another ID is missing, which yields false flags.
                if (!data.Areas.Any(x => x.ID == area.ID)) continue;
                // ToList copies the saved array on each lookup so that List.Find can be used.
                var areaData = data.Areas.ToList().Find(x => area.ID == x.ID);
                area.IsPurchased = areaData.AreaPurchased;
                foreach (var ground in area.Grounds)
                {
                    // Grounds and roads are matched by ID; one missing from the saved area gets
                    // the default record and so is unpurchased.
                    var groundData = areaData.Grounds.ToList().Find(x => x.ID == ground.ID);
                    ground.IsPurchased = groundData.IsPurchased;
                }
                foreach (var road in area.Roads)
                {
                    var roadData = areaData.Roads.ToList().Find(x => x.ID == road.ID);
                    road.IsPurchased = roadData.IsPurchased;
                }
            }

            foreach (var floor in parkingFloors)
            {
                var floorData = data.Floors.ToList().Find(x => x.ID == floor.ID);
                // Floors, offices and sidewalks have no existence guard, so a missing ID also gets
                // the default record and a false flag.
                floor.IsPurchased = floorData.IsPurchased;
            }

            foreach (var office in parkingOffices)
            {
                var officeData = data.Office.ToList().Find(x => x.ID == office.ID);
                office.IsPurchased = officeData.IsPurchased;
            }

            // This loop variable shadows the field, which is why the field is reached through
            // this.sidewalk.
            foreach (var sidewalk in this.sidewalk.Sidewalks)
            {
                var sidewalkData = data.Sidewalk.ToList().Find(x => x.ID == sidewalk.ID);
                sidewalk.IsPurchased = sidewalkData.IsPurchased;
            }
            
            // This repeats Awake's setup so that views, structures and tiers match the restored
            // flags.
            parkingAreas.ForEach(x => x.Initialize());
            parkingFloors.ForEach(x => x.Initialize());
            parkingOffices.ForEach(x => x.Disable());

            parkingOffices.FindLast(x => x.IsPurchased)?.Initialize();

            this.sidewalk.Initialize();

            // Stops a later Awake from running the setup a second time.
            _wasLoaded = true;
        }

        public object[] SaveMembers() {
            // Arrays are sized to the current scene lists. Each record keeps its ID beside its
            // flag, so LoadMembers matches entries by ID rather than by position.
            var data = new ParkingSavable() {
                Areas = new AreaSavable[parkingAreas.Count],
                Floors = new FloorSavable[parkingFloors.Count],
                Office = new OfficeSavable[parkingOffices.Count],
                Sidewalk = new SidewalkSavable[sidewalk.Sidewalks.Count],
            };

            for (var areaIndex = 0; areaIndex < data.Areas.Length; areaIndex++) {

                data.Areas[areaIndex].ID = parkingAreas[areaIndex].ID;
                data.Areas[areaIndex].AreaPurchased = parkingAreas[areaIndex].IsPurchased;
                data.Areas[areaIndex].Grounds = new GroundSavable[parkingAreas[areaIndex].Grounds.Count];
                data.Areas[areaIndex].Roads = new RoadSavable[parkingAreas[areaIndex].Roads.Count];

                
                for (var groundIndex = 0; groundIndex < data.Areas[areaIndex].Grounds.Length; groundIndex++) {
                    // The element is read into a local, filled and stored back; with value-type
                    // records, edits to the copy alone would not reach the array.
                    var groundData = data.Areas[areaIndex].Grounds[groundIndex];
                    groundData.ID = parkingAreas[areaIndex].Grounds[groundIndex].ID;
                    groundData.IsPurchased = parkingAreas[areaIndex].Grounds[groundIndex].IsPurchased;
                    data.Areas[areaIndex].Grounds[groundIndex] = groundData;
                    
                }
                
                for (var roadIndex = 0; roadIndex < data.Areas[areaIndex].Roads.Length; roadIndex++) {
                    var roadData = data.Areas[areaIndex].Roads[roadIndex];
                    roadData.ID = parkingAreas[areaIndex].Roads[roadIndex].ID;
                    roadData.IsPurchased = parkingAreas[areaIndex].Roads[roadIndex].IsPurchased;
                    data.Areas[areaIndex].Roads[roadIndex] = roadData;
                }
                
            }
            
            
            for (var floorIndex = 0; floorIndex < data.Floors.Length; floorIndex++) {
                data.Floors[floorIndex].ID = parkingFloors[floorIndex].ID;
                data.Floors[floorIndex].IsPurchased = parkingFloors[floorIndex].IsPurchased;
            }
            for (var officeIndex = 0; officeIndex < data.Office.Length; officeIndex++) {
                data.Office[officeIndex].ID = parkingOffices[officeIndex].ID;
                data.Office[officeIndex].IsPurchased = parkingOffices[officeIndex].IsPurchased;
            }
            for (var sidewalkIndex = 0; sidewalkIndex < data.Sidewalk.Length; sidewalkIndex++) {
                data.Sidewalk[sidewalkIndex].ID = sidewalk.Sidewalks[sidewalkIndex].ID;
                data.Sidewalk[sidewalkIndex].IsPurchased = sidewalk.Sidewalks[sidewalkIndex].IsPurchased;
            }

            // Wrapped as a one-element array, which LoadMembers unpacks from members[0].
            return new object[] { data };
        }
        #endregion
    }
}
