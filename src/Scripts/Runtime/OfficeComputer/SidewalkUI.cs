/*
 * Fills each configured upgrade element with its sidewalk's state from the parking upgrades
 * service. The element gets the lock, reputation and purchased flags, the price, and the needed
 * and current reputation. It also gets a callback that buys the sidewalk and raises
 * OnInternalUpdate.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.OfficeComputer
{
    public class SidewalkUI : ParkingUpgradeBaseUI
    {
        [SerializeField] private List<ParkingUpgradeElementUI> levels;
        
        public override void OnUpdateData()
        {
            levels.ForEach(ShowLevelElementData);
        }

        private void ShowLevelElementData(ParkingUpgradeElementUI element)
        {
            var sidewalkID = element.ElementID;
            IParkingUpgradesManager parkingUpgrades = ServiceLocator.Get<IParkingUpgradesManager>();
            // Elements whose ID has no sidewalk are left unchanged.
            if (!parkingUpgrades.TryGetSidewalk(sidewalkID, out var upgradable))
            {
                return;
            }
            
            // The lock flag is the inverse of linear unlocking, while the reputation flag is
            // passed as is.
            bool sidewalkLockCondition = !parkingUpgrades.IsSidewalkLinearUnlocked(sidewalkID);
            bool sidewalkRepCondition = parkingUpgrades.IsSidewalkReputationLevelUnlocked(sidewalkID);
            bool sidewalkPurchasedCondition = parkingUpgrades.IsSidewalkPurchased(sidewalkID);
            var price = upgradable.Price;
            var needRep = upgradable.ReputationNecessary;
            var currentRep = parkingUpgrades.GetSidewalkReputationAmount(sidewalkID);
            element.ShowInfo(sidewalkLockCondition, sidewalkRepCondition, sidewalkPurchasedCondition, price, needRep, 
                currentRep, () =>
            {
                parkingUpgrades.PurchaseSidewalk(sidewalkID);
                OnInternalUpdate?.Invoke();
            });
        }
    }
}
