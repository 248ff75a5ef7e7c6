/*
 * Holds a character's item containers and uses them as one store, trying them in list order. The
 * list is built from the serialized generators the first time Containers is read, and every method
 * goes through Containers, so any call builds it first. AddItem and RemoveItemsWithId walk the
 * containers and pass the part still to be done to the next container, stopping once the target is
 * met. CheckWeight decides by the first container that has a weight restriction, and ContainsItem
 * by whether any container has a slot for the definition.
 */
using System.Collections.Generic;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Character;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Container;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using UnityEngine;

namespace RenvaVo.SydaRix.Code.Runtime.Inventory.Inventory
{
    /// <summary>
    /// The character's inventory module: containers made from the startup generators the first
    /// time they are needed.
    /// </summary>
    public class CharacterInventory : MonoBehaviour, IInventory, ICharacterModule
    {
        /// <summary>
        /// Each generator is run once, in array order, and that order is the order containers are
        /// tried in.
        /// </summary>
        [SerializeField]
        private ContainerGenerator[] _startupContainers;

        /// <summary>
        /// Stays null until Containers is first read.
        /// </summary>
        private List<IItemContainer> _containers;

        public IReadOnlyList<IItemContainer> Containers
        {
            get
            {
                // The list is built lazily on first access, not in a Unity message.
                if (_containers == null)
                    CreateContainers();

                return _containers;
            }
        }

        public int AddItem(IItem item)
        {
            if (item == null)
                return 0;

            int added = 0;
            foreach (IItemContainer container in Containers)
            {
                // Stops once the whole stack has been placed, so later containers are not asked.
                if (added >= item.StackCount)
                    break;

                // While nothing has been added, the container gets the original item. After that
                // it gets a new item of the same definition holding only the units still unplaced:
                // a stack of 10 with 4 already added gives a new item of 6.
                IItem rest = added == 0 ? item : new InventorySystem.Item(item.Definition, item.StackCount - added);
                added += container.AddItem(rest);
            }

            return added;
        }

        /// <summary>
        /// Checked against the first container with a weight restriction, limit included; with no
        /// such container any weight fits.
        /// </summary>
        public bool CheckWeight(List<IItem> items)
        {
            foreach (IItemContainer container in Containers)
            {
                // Containers without a weight restriction are skipped, and only the first one that
                // has a restriction decides the result.
                if (!container.TryGetContainerRestriction(out ContainerWeightRestriction weightRestriction))
                    continue;

                // The restriction's total is recalculated before it is compared.
                weightRestriction.RecalculateWeight();

                float addedWeight = 0f;
                foreach (IItem item in items)
                    addedWeight += item.TotalWeight;

                // The limit itself still fits: a carried total of 40 plus items of 10 against a
                // maximum of 50 gives true.
                return weightRestriction.TotalWeight + addedWeight <= weightRestriction.MaxWeight;
            }

            return true;
        }

        public bool ContainsItem(ItemDefinition definition)
        {
            if (definition == null)
                return false;

            foreach (IItemContainer container in Containers)
            {
                if (container.TryGetSlot(definition, out _))
                    return true;
            }

            return false;
        }

        public int RemoveItemsWithId(int id, int count)
        {
            int removed = 0;
            foreach (IItemContainer container in Containers)
            {
                if (removed >= count)
                    break;

                // Each container is asked only for what is still missing: with a count of 5, if
                // the first removes 3, the next is asked for 2.
                removed += container.RemoveItem(id, count - removed);
            }

            return removed;
        }

        private void CreateContainers()
        {
            _containers = new List<IItemContainer>();
            // With no generators the list stays empty but non-null, so it is not rebuilt on later
            // reads.
            if (_startupContainers == null)
                return;

            foreach (ContainerGenerator generator in _startupContainers)
                _containers.Add(generator.GenerateContainer());
        }
    }
}
