/*
 * Lets a character collect a built part together with every part mounted on it. On a collect
 * interaction, the whole subtree's definitions are turned into one-count items and passed to the
 * inventory's CheckWeight first. Only if that passes are items added and parts removed; otherwise
 * a full-inventory notification is sent. Both passes walk the same socket tree depth first.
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
    public class StructureBuildableDismount : Interactable
    {
        [SerializeField] private NotificationSender _inventoryFullNotification;
        private StructureBuildable _structureBuildable;

        private void Awake()
        {
            _structureBuildable = GetComponent<StructureBuildable>();
        }

        public override void OnInteract(InteractionType interactionType, ICharacter character)
        {
            if (interactionType.IsCollect())
            {
                PickUpBuildable(character);
            }
        }

        public void PickUpBuildable(ICharacter character)
        {
            // The check covers the whole subtree, so nothing is removed unless CheckWeight accepts
            // every item at once.
            if (RecursivelyCheckCanDismount(character, _structureBuildable))
                RemoveRecursivelyBuildable(character, _structureBuildable);
            else
                _inventoryFullNotification.Send();
        }

        private void CollectBuildableDefinitionsRecursively(StructureBuildable buildable,
            ICollection<BuildableDefinition> buildableDefinitions)
        {
            // Parts without a definition are skipped, but their children are still walked.
            if (buildable.Definition)
            {
                buildableDefinitions.Add(buildable.Definition);
            }

            if (!buildable.SocketsStructure)
                return;

            foreach (var socket in buildable.SocketsStructure.Sockets)
            {
                if (socket.SocketBuildable)
                {
                    CollectBuildableDefinitionsRecursively(socket.SocketBuildable, buildableDefinitions);
                }
            }
        }

        private bool RecursivelyCheckCanDismount(ICharacter character, StructureBuildable buildable)
        {
            var buildableDefinitions = new List<BuildableDefinition>();
            CollectBuildableDefinitionsRecursively(buildable, buildableDefinitions);

            var itemDataBase = ServiceLocator.Get<IItemDataBase>();
            var inventoryItems = new List<IItem>();

            foreach (var buildableDefinition in buildableDefinitions)
            {
                // Definitions with no matching item add nothing to the check; a parent with two
                // mounted parts yields up to three items of count 1.
                if (itemDataBase.TryGetItemDefinition(buildableDefinition, out var itemDefinition))
                    inventoryItems.Add(new Item(itemDefinition, 1));
            }

            return character.Inventory.CheckWeight(inventoryItems);
        }

        private void RemoveRecursivelyBuildable(ICharacter character, StructureBuildable buildable)
        {
            // Only parts carrying this component give an item back, while the weight check counted
            // every part with a definition.
            if (buildable.TryGetComponent(out StructureBuildableDismount _))
            {
                if (buildable.Definition &&
                    ServiceLocator.Get<IItemDataBase>().TryGetItemDefinition(buildable.Definition, out var definition))
                {
                    character.Inventory.AddItem(new Item(definition, 1));
                }
            }

            // Children go first, so each child's RemovePart empties its socket on this part before
            // the part itself is destroyed.
            if (buildable.SocketsStructure)
            {
                foreach (var socket in buildable.SocketsStructure.Sockets)
                {
                    if (socket.SocketBuildable)
                    {
                        RemoveRecursivelyBuildable(character, socket.SocketBuildable);
                    }
                }
            }

            // ParentSocketStructure is the one set by AddPart when the part was attached.
            buildable.ParentSocketStructure.RemovePart(buildable);
        }
    }
}
