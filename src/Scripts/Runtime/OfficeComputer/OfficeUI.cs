/*
 * Fills each configured office element from the parking upgrades manager, using the element's
 * ElementID as the office ID. Its buy action purchases that office and raises OnInternalUpdate so
 * the owning tab can redraw.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;

namespace _Project.Scripts.Runtime.OfficeComputer
{
    public class OfficeUI : ParkingUpgradeBaseUI
    {
        [UnityEngine.SerializeField] private List<ParkingUpgradeElementUI> levels;

        public override void OnUpdateData()
        {
            levels.ForEach(ShowLevelElementData);
        }
        
        private void ShowLevelElementData(ParkingUpgradeElementUI element)
        {
            int officeID = element.ElementID;
            
            IParkingUpgradesManager parkingUpgrades = ServiceLocator.Get<IParkingUpgradesManager>();
            
            // An ID with no matching office leaves that element untouched, so it keeps whatever it
            // showed before.
            if (!parkingUpgrades.TryGetOffice(officeID, out var office))
                return;
            
            bool isLinearLocked = !parkingUpgrades.IsOfficeLinearUnlocked(officeID);
            bool isLevelUnlocked = parkingUpgrades.IsOfficeReputationLevelUnlocked(officeID);
            bool isPurchased = parkingUpgrades.IsOfficePurchased(officeID);
            int price = office.Price;
            int level = office.ReputationNecessary;
            int reputationAmount = parkingUpgrades.GetOfficeReputationAmount(officeID);
            
            // The callback captures officeID and the manager, so a later click buys the office
            // this element was last filled for.
            element.ShowInfo(isLinearLocked, isLevelUnlocked, isPurchased, price, level, reputationAmount,
                () =>
                {
                    parkingUpgrades.PurchaseOffice(officeID);
                    OnInternalUpdate?.Invoke();
                });
        }
    }
}
