/*
 * Shows two fixed parking floors on category widgets, each read from the parking upgrades manager.
 * Floor ID 1 goes on the basement widget and floor ID 0 on the parkingFloor2 widget. Each buy
 * action purchases the floor and raises OnInternalUpdate.
 */
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.OfficeComputer
{
    public class ParkingFloorUI : ParkingUpgradeBaseUI
    {
        [SerializeField]
        private ParkingUpgradeCategoryUI parkingFloor2;
        [SerializeField]
        private ParkingUpgradeCategoryUI basement;

        public override void OnUpdateData()
        {
            ShowFloorData(1, basement);
            ShowFloorData(0, parkingFloor2);
        }
        
        private void ShowFloorData(int floorID, ParkingUpgradeCategoryUI category)
        {
            IParkingUpgradesManager parkingUpgrades = ServiceLocator.Get<IParkingUpgradesManager>();
            
            // An unknown floor ID leaves its widget unchanged rather than clearing it.
            if (!parkingUpgrades.TryGetFloor(floorID, out var floor))
                return;
            
            // The value is inverted because ShowInfo expects a locked flag, not an unlocked one.
            bool isLinearLocked = !parkingUpgrades.IsFloorLinearUnlocked(floorID);
            bool isLevelUnlocked = parkingUpgrades.IsFloorReputationLevelUnlocked(floorID);
            bool isPurchased = parkingUpgrades.IsFloorPurchased(floorID);
            int price = floor.Price;
            int level = floor.ReputationNecessary;
            
            category.ShowInfo(isLinearLocked, isLevelUnlocked, isPurchased, price, level,
                () =>
                {
                    parkingUpgrades.PurchaseFloor(floorID);
                    OnInternalUpdate?.Invoke();
                });
        }
    }
}
