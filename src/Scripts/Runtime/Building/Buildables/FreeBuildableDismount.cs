/*
 * Lets a player pick a placed free buildable back up, along with everything stacked on it. On a
 * collect interaction it first gathers the definitions of the whole subtree and asks the
 * character's inventory whether the matching items fit by weight. If they fit, it walks the tree
 * depth-first, adding items and detaching pieces. Otherwise it sends the inventory-full
 * notification.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.Common;
using _Project.Scripts.Runtime.GUi.Notifications;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Input;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using UnityEngine;

namespace _Project.Scripts.Runtime.Building.Buildables
{
    public class FreeBuildableDismount : Interactable
    {
        [SerializeField]
        private NotificationSender _inventoryFullNotification;
        private FreeBuildable _freeBuildable;

        private void Awake()
        {
            // Expects a FreeBuildable on the same object. PickUpBuildable starts the walk from it.
            _freeBuildable = GetComponent<FreeBuildable>();
        }

        public override void OnInteract(RenvaVo.SydaRix.Code.Runtime.Input.InteractionType interactionType, ICharacter character)
        {
            // Only collect interactions do anything. Every other interaction type is ignored.
            if (interactionType.IsCollect())
                PickUpBuildable(character);
        }

        public void PickUpBuildable(ICharacter character)
        {
            if (RecursivelyCheckCanDismount(character, _freeBuildable))
            {
                RemoveRecursivelyBuildable(character, _freeBuildable);
            }
            else
            {
                // The notification is sent with empty text and true as its second argument.
                _inventoryFullNotification.Send("", true);
            }
        }

        /// <summary>
        /// Pre-order walk. It adds this piece's definition if it has one, then recurses into every
        /// piece on its own surface. Pieces without a surface end the branch.
        /// </summary>
        private void CollectBuildableDefinitionsRecursively(FreeBuildable buildable, ICollection<BuildableDefinition> buildableDefinitions)
        {
            if (buildable.Definition)
                buildableDefinitions.Add(buildable.Definition);

            if (!buildable.BuildableSurface )
                return;
            
            foreach (FreeBuildable freeBuildable in buildable.BuildableSurface.SurfaceBuildables)
            {
                CollectBuildableDefinitionsRecursively(freeBuildable, buildableDefinitions);    
            }
        }

        /// <summary>
        /// Builds one item per collected definition that the item database can map. Definitions
        /// with no item mapping add no weight to the check.
        /// </summary>
        private bool RecursivelyCheckCanDismount(ICharacter character, FreeBuildable buildable)
        {
            var buildableDefinitions = new List<BuildableDefinition>();
            
            CollectBuildableDefinitionsRecursively(buildable, buildableDefinitions);

            var itemDatabase = ServiceLocator.Get<IItemDataBase>();
            
            List<IItem> itemsToPickup = new List<IItem>();
            
            foreach (BuildableDefinition buildableDefinition in buildableDefinitions)
            {
                if (itemDatabase.TryGetItemDefinition(buildableDefinition, out ItemDefinition itemDefinition))
                {
                    itemsToPickup.Add(new Item(itemDefinition));
                }
            }

            return character.Inventory.CheckWeight(itemsToPickup);
        }

        /// <summary>
        /// Depth-first. Each piece grants its item first, then clears its children, then detaches
        /// itself from its parent surface, which destroys it.
        /// </summary>
        private void RemoveRecursivelyBuildable(ICharacter character, FreeBuildable buildable)
        {
            //if you can remove itself
            if (buildable.TryGetComponent(out FreeBuildableDismount _) && 
                buildable.Definition &&
                ServiceLocator.Get<IItemDataBase>().TryGetItemDefinition(buildable.Definition, out ItemDefinition itemDefinition))
            {
                character.Inventory.AddItem(new Item(itemDefinition));
            }

            if (buildable.BuildableSurface)
            {
                // Iterates over a copy, because each child's removal calls RemovePart on this
                // surface and takes the child out of SurfaceBuildables.
                var list = new List<FreeBuildable>(buildable.BuildableSurface.SurfaceBuildables);
                foreach (FreeBuildable newBuildable in list)
                {
                    //child can remove itself
                    RemoveRecursivelyBuildable(character, newBuildable);
                }
            }
            
            buildable.ParentBuildableSurface.RemovePart(buildable);
        }
    }
}
