/*
 * Drives a chain of sidewalk upgrades that share one set of renderers. The last purchased upgrade
 * is the active one, and its material sits in slot 0 of each renderer.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.ParkingSystem.UpgradesSystem
{
    public class ParkingSidewalk : MonoBehaviour
    {
        public List<ParkingSidewalkUpgradable> Sidewalks;
        public List<MeshRenderer> Renderers = new List<MeshRenderer>();

        public void Initialize()
        {
            // Needs at least one purchased entry, since FindLast returns null when none matches.
            var lastPurchasedUpgrade = Sidewalks.FindLast(x => x.IsPurchased);
            lastPurchasedUpgrade.Enable();
            
            foreach (var renderer in Renderers)
            {
                // Unity's materials getter returns a copy, so the array is edited and then
                // assigned back.
                var materials = renderer.materials;
                materials[0] = lastPurchasedUpgrade.ViewMaterial;
                renderer.materials = materials;
            }
        }
        
        public void Purchase()
        {
            Sidewalks.ForEach(x => x.Disable());
            
            var id = Sidewalks.FindLast(x => x.IsPurchased).ID;
            // IDs must match list positions. For example, with entries 0 and 1 bought, the last ID
            // is 1 and Sidewalks[2] is enabled next.
            var nextSidewalk = Sidewalks[id + 1];
            nextSidewalk.Enable();
 
            foreach (var renderer in Renderers)
            {
                var materials = renderer.materials;
                materials[0] = nextSidewalk.ViewMaterial;
                renderer.materials = materials;
            }

            nextSidewalk.IsPurchased = true;
            ServiceLocator.Get<ICurrencyManager>().SubtractCurrency(nextSidewalk.Price);
        }
    }
}
