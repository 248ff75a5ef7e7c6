/*
 * Holds reputation configuration in an asset and answers lookups from it: per-item income, trash
 * and vehicle damage values, parking area road and ground levels by area and upgrade ID, and
 * sidewalk, office and floor upgrade levels. Each TryGet method sets data to null first and
 * returns whether something was found. Lookups take the first matching entry, so a duplicate ID is
 * shadowed by the earlier one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Common;
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;
using RenvaVo.InventorySystem;

namespace _Project.Scripts.Runtime.ReputationSystem
{
    /// <summary>
    /// Serializable so Unity can show and store its Reputation value inside the database asset.
    /// </summary>
    [Serializable]
    public record TrashReputationData
    {
        [field: SerializeField] public int Reputation { get; private set; }
    }
    
    [CreateAssetMenu(fileName = "ReputationIncomeDatabase", menuName = "Configs/ReputationIncomeDatabase", order = 0)]
    public class ReputationIncomeDatabase : ScriptableObject
    {
        [field: SerializeField] public List<ReputationIncomeObject> ItemsReputation { get; private set;  } = new List<ReputationIncomeObject>();
        [field: SerializeField] public TrashReputationData TrashReputationData { get;  private set;}
        [field: SerializeField] public VehicleDamageReputationData VehicleDamageReputationData { get; private set; }
        [field: SerializeField] public List<ReputationIncomeUpgradeParkingAreaData> ParkingAreasReputationData { get;  private set; } =  new ();
        [field: SerializeField] public List<ReputationIncomeUpgradeLevelData> SidewalkReputationData { get;  private set; } =  new ();
        [field: SerializeField] public List<ReputationIncomeUpgradeLevelData> OfficeReputationData { get;  private set; } =  new ();
        [field: SerializeField] public List<ReputationIncomeUpgradeLevelData> FloorReputationData { get;  private set; } =  new ();
        /// <summary>
        /// A missing area or road level returns false; a found level returns true even when its
        /// Data is null, unlike the upgrade lookups below.
        /// </summary>
        public bool TryGetParkingAreaRoadReputationData(int areaID, int roadID, out ReputationIncomeObjectData data)
        {
            data = null;
            var parkingArea = ParkingAreasReputationData.FirstOrDefault(x => x.AreaID == areaID);
            var roadData = parkingArea?.RoadLevelsData.FirstOrDefault(x => x.UpgradeID == roadID);

            if (roadData == null)
            {
                return false;
            }
            
            data = roadData.Data;
            return true;
        }
        
        /// <summary>
        /// Same rules as the road lookup, but reads the area's GroundLevelsData.
        /// </summary>
        public bool TryGetParkingAreaGroundReputationData(int areaID, int groundID, out ReputationIncomeObjectData data)
        {
            data = null;
            var parkingArea = ParkingAreasReputationData.FirstOrDefault(x => x.AreaID == areaID);
            var groundData = parkingArea?.GroundLevelsData.FirstOrDefault(x => x.UpgradeID == groundID);

            if (groundData == null)
            {
                return false;
            }
            
            data = groundData.Data;
            return true;
        }

        public bool TryGetSidewalkReputationData(int upgradeID, out ReputationIncomeObjectData data)
        {
            return TryGetUpgradeReputationData(upgradeID, SidewalkReputationData, out data);
        }

        public bool TryGetOfficeReputationData(int upgradeID, out ReputationIncomeObjectData data)
        {
            return TryGetUpgradeReputationData(upgradeID, OfficeReputationData, out data);
        }
        
        public bool TryGetFloorReputationData(int upgradeID, out ReputationIncomeObjectData data)
        {
            return TryGetUpgradeReputationData(upgradeID, FloorReputationData, out data);
        }

        /// <summary>
        /// Returns true only when an entry with the ID exists and its Data is not null. Example:
        /// with entries for IDs 1 and 2, upgradeID 3 returns false and data stays null.
        /// </summary>
        private bool TryGetUpgradeReputationData(int upgradeID, IReadOnlyCollection<ReputationIncomeUpgradeLevelData> listData, out ReputationIncomeObjectData data)
        {
            data = null;
            if (listData is { } && listData.Any(x => x.UpgradeID == upgradeID))
            {
                data = listData.FirstOrDefault(x => x.UpgradeID == upgradeID)?.Data;
            }

            return data != null;
        }
        

        /// <summary>
        /// Compares each entry's Definition.Def with the given item definition; the first match
        /// supplies Data, and the result is false if nothing matches or that Data is null.
        /// </summary>
        public bool TryGetItemReputationIncomeData(ItemDefinition itemDefinition, out ReputationIncomeObjectData data)
        {
            data = null;
            var itemReputationIncome = ItemsReputation.FirstOrDefault(x => x.Definition.Def == itemDefinition);
            if (itemReputationIncome != null)
            {
                data = itemReputationIncome.Data;
            }

            return data != null;
        }
        
        /// <summary>
        /// Maps the buildable definition to an item definition through the IItemDataBase service,
        /// then uses the item lookup; returns false if the mapping fails. That service must be
        /// registered with the ServiceLocator.
        /// </summary>
        public bool TryGetItemReputationIncomeData(BuildableDefinition buildableDefinition, out ReputationIncomeObjectData data)
        {
            data = null;
            var result = false;
            if (ServiceLocator.Get<IItemDataBase>().TryGetItemDefinition(buildableDefinition, out var itemDefinition))
            {
                result = TryGetItemReputationIncomeData(itemDefinition, out data);
            }
            
            return result;
        }
    }
}
