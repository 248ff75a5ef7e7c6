/*
 * Draws one parking area's upgrade panel from the parking upgrades manager, keyed by the
 * serialized areaID. The area itself goes on a category widget, and its road and ground upgrades
 * go on element widgets. Each element's ElementID picks a road or ground within this area, so the
 * same IDs can recur in other areas. Every buy callback purchases through the manager and raises
 * OnInternalUpdate, which lets the parent tab refresh all panels. Road and ground elements receive
 * a reputation amount; the area category does not.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;
using UnityEngine;
using TMPro;

namespace _Project.Scripts.Runtime.OfficeComputer
{
    public class ParkingAreaUI : ParkingUpgradeBaseUI
    {
        [SerializeField]
        private int areaID;
        [SerializeField]
        private ParkingUpgradeCategoryUI category;
        [SerializeField]
        private List<ParkingUpgradeElementUI> roadElements;
        [SerializeField]
        private List<ParkingUpgradeElementUI> groundElements;

        [SerializeField]
        private TextMeshProUGUI label;

        private void Awake()
        {
            // The label counts from one while areaID counts from zero, so areaID 0 shows PARKING
            // AREA 1 and areaID 2 shows PARKING AREA 3.
            label.text = "PARKING AREA " + (areaID + 1);
        }

        public override void OnUpdateData()
        {
            // Category, roads and grounds are each drawn separately from the manager's current
            // state.
            ShowCategoryData();
            roadElements.ForEach(ShowRoadElementData);
            groundElements.ForEach(ShowGroundElementData);
        }

        private void ShowRoadElementData(ParkingUpgradeElementUI element)
        {
            int roadID = element.ElementID;
            
            IParkingUpgradesManager parkingUpgrades = ServiceLocator.Get<IParkingUpgradesManager>();
            
            // A road ID unknown for this area skips the element, leaving its previous display in
            // place.
            if (!parkingUpgrades.TryGetParkingAreaRoad(areaID, roadID, out var road))
                return;
            
            // The manager's linear-unlock answer is inverted because ShowInfo takes a locked flag.
            bool isLinearLocked = !parkingUpgrades.IsParkingAreaRoadLinearUnlocked(areaID, roadID);
            bool isLevelUnlocked = parkingUpgrades.IsParkingAreaRoadReputationLevelUnlocked(areaID, roadID);
            bool isPurchased = parkingUpgrades.IsParkingAreaRoadPurchased(areaID, roadID);
            int price = road.Price;
            int level = road.ReputationNecessary;
            int reputationAmount = parkingUpgrades.GetParkingAreaRoadReputationAmount(areaID, roadID);
            
            element.ShowInfo(isLinearLocked, isLevelUnlocked, isPurchased, price, level, reputationAmount,
                () =>
                {
                    parkingUpgrades.PurchaseParkingAreaRoad(areaID, roadID);
                    OnInternalUpdate?.Invoke();
                });
        }

        private void ShowGroundElementData(ParkingUpgradeElementUI element)
        {
            int groundID = element.ElementID;
            
            IParkingUpgradesManager parkingUpgrades = ServiceLocator.Get<IParkingUpgradesManager>();
            
            // This follows the same pattern as roads, but uses the ground queries for this area.
            if (!parkingUpgrades.TryGetParkingAreaGround(areaID, groundID, out var ground))
                return;
            
            bool isLinearLocked = !parkingUpgrades.IsParkingAreaGroundLinearUnlocked(areaID, groundID);
            bool isLevelUnlocked = parkingUpgrades.IsParkingAreaGroundReputationLevelUnlocked(areaID, groundID);
            bool isPurchased = parkingUpgrades.IsParkingAreaGroundPurchased(areaID, groundID);
            int price = ground.Price;
            int level = ground.ReputationNecessary;
            int reputationAmount = parkingUpgrades.GetParkingAreaGroundReputationAmount(areaID, groundID);
            
            element.ShowInfo(isLinearLocked, isLevelUnlocked, isPurchased, price, level, reputationAmount,
                () =>
                {
                    // The callback captures areaID and groundID, so a click buys exactly the
                    // ground this element showed.
                    parkingUpgrades.PurchaseParkingAreaGround(areaID, groundID);
                    OnInternalUpdate?.Invoke();
                });
        }

        private void ShowCategoryData()
        {
            IParkingUpgradesManager parkingUpgrades = ServiceLocator.Get<IParkingUpgradesManager>();
            
            // If the area itself is unknown, only the category widget is left unchanged; roads and
            // grounds are still tried.
            if (!parkingUpgrades.TryGetParkingArea(areaID, out var area))
                return;
            
            bool isLinearLocked = !parkingUpgrades.IsParkingAreaLinearUnlocked(areaID);
            bool isLevelUnlocked = parkingUpgrades.IsParkingAreaReputationLevelUnlocked(areaID);
            bool isPurchased = parkingUpgrades.IsParkingAreaPurchased(areaID);
            int price = area.Price;
            int level = area.ReputationNecessary;
            
            category.ShowInfo(isLinearLocked, isLevelUnlocked, isPurchased, price, level,
                () =>
                {
                    parkingUpgrades.PurchaseParkingArea(areaID);
                    OnInternalUpdate?.Invoke();
                });
        }
    }
}
