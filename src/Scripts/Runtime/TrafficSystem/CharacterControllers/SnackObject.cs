/*
 * Shows the snack model that matches a purchased supply item. Each inspector row pairs a supply
 * definition with a View; Enable turns on the first matching view and Disable turns all of them
 * off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.GUi.Utilities;
using RenvaVo;
using RenvaVo.InventorySystem;
using UnityEngine;


namespace _Project.Scripts.Runtime.TrafficSystem.CharacterControllers
{
    [Serializable]
    public record SupplySnackViewLink
    {
        [SerializeField, DataReferenceDetails(HasAssetReference = true, HasNullElement = false)] 
        private DataIdReference<ItemDefinition> _supplyDefinition;
        [SerializeField] 
        private View _snackView;

        public DataIdReference<ItemDefinition> SupplyDefinition { get => _supplyDefinition; private set => _supplyDefinition = value; }

        public View SnackView { get => _snackView; private set => _snackView = value; }
    }

    public class SnackObject : MonoBehaviour
    {
        [SerializeField] 
        private List<SupplySnackViewLink> _supplySnackViewLinks;

        public void Enable(ItemDefinition supply)
        {
            

            // Only the matched view is turned on; the others keep their current state, and with no
            // match nothing changes.
            var link = _supplySnackViewLinks.FirstOrDefault(x => x.SupplyDefinition == supply);

            if (link != null)
            {
                link.SnackView.Enable();
            }
        }

        public void Disable()
        {
            _supplySnackViewLinks.ForEach(x => x.SnackView.Disable());
        }
    }
}
