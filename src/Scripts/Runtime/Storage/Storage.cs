/*
 * Treats a list of item containers as one store. Containers come either from the serialized
 * generators in Awake or from a loaded save. Adding a container subscribes to its events, which
 * are forwarded as StorageChanged and ItemChanged, and removing it unsubscribes. Item adds and
 * removals walk the containers in list order and pass on whatever amount is still outstanding.
 * Weight checks use the first weight restriction found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Common.Utilites;
using _Project.Scripts.Runtime.GUi.Currency;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;
using RenvaVo;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Container;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using Template.Scripts.LocatorServices;
using UnityEngine;
using UnityEngine.Events;


namespace _Project.Scripts.Runtime.Storage
{
    public class Storage : MonoBehaviour, IStorage, IGameService, ISaveableComponent
    {
        public IReadOnlyList<IItemContainer> Containers => _itemContainer;
        
        public event UnityAction StorageChanged;

        public event ItemSlotChangedDelegate ItemChanged;

        public event UnityAction ContainersCountChanged;

        [SerializeField] 
        private ContainerGenerator[] _startupContainers;
        
        private List<IItemContainer> _itemContainer;
        
        public ContainerGenerator[] StartupContainers => _startupContainers;

        private void Awake()
        {
            // Only LoadMembers can have filled the list before Awake, and in that case the
            // generators are skipped so the loaded containers are not doubled.
            if (_itemContainer != null)
            {
                _startupContainers = null;
                return;
            }
            
            _itemContainer = new List<IItemContainer>();
            
            for (var i = 0; i < _startupContainers.Length; i++)
            {
                // The cast requires every generator to return the concrete ItemContainer, and any
                // other IItemContainer throws InvalidCastException.
                var itemContainer = (ItemContainer)_startupContainers[i].GenerateContainer();
                // Passing false keeps ContainersCountChanged silent during setup, while
                // StorageChanged still fires once per container.
                AddContainer(itemContainer, false);
            }

            // The generators are cleared on both paths, so StartupContainers reads null once Awake
            // has run.
            _startupContainers = null;
        }

        private IEnumerator Start()
        {
            yield return new WaitForSeconds(1f);

            // After the one-second wait, the storage size from the parking upgrades service
            // becomes the weight limit of the container named Storage.
            UpdateWeight(ServiceLocator.Get<IParkingUpgradesManager>().GetStorageSize());
        }

        public void AddContainer(IItemContainer itemContainer, bool triggerContainersEvent = true)
        {
            // Duplicate adds are ignored, so a container's handlers are never subscribed twice.
            if (_itemContainer.Contains(itemContainer))
                return;

            _itemContainer.Add(itemContainer);
            itemContainer.ContainerChanged += OnInventoryChanged;
            itemContainer.SlotChanged += OnItemChanged;
            StorageChanged?.Invoke();

            if (triggerContainersEvent)
                ContainersCountChanged?.Invoke();
        }

        public void RemoveContainer(IItemContainer itemContainer, bool triggerContainersEvent = true)
        {
            // A container that is not in the list makes Remove return false, and then nothing is
            // unsubscribed and no event fires.
            if (!_itemContainer.Remove(itemContainer))
                return;
            
            itemContainer.ContainerChanged -= OnInventoryChanged;
            itemContainer.SlotChanged -= OnItemChanged;
            StorageChanged?.Invoke();

            if (triggerContainersEvent)
                ContainersCountChanged?.Invoke();
        }

        public IItemContainer GetContainerByName(string containerName)
        {
            // Returns the first container in insertion order whose Name matches, or null when none
            // does.
            return _itemContainer.FirstOrDefault(container => container.Name == containerName);
        }

        public bool CheckWeight(IEnumerable<IItem> items)
        {
            // Containers without a weight restriction map to null, which OfType drops, so the
            // result is the first restriction in list order.
            var containerWeight = Containers.Select(container =>
                container.Restrictions.FirstOrDefault(r => r is ContainerWeightRestriction))
                .OfType<ContainerWeightRestriction>().FirstOrDefault();
           
            if (containerWeight != null)
            {
                // The weight is recalculated first so the comparison uses the current contents.
                containerWeight.RecalculateWeight();
                
                float addStackWeight = items.Sum(x => x.TotalWeight);
                
                // With TotalWeight 40 and MaxWeight 50, items weighing 10 pass because 50 <= 50,
                // while items weighing 10.5 fail.
                return containerWeight.TotalWeight + addStackWeight <= containerWeight.MaxWeight;
            }
            
            // When no container has a weight restriction, the result is false.
            return false;
        }

        public void UpdateWeight(int weight)
        {
            // Only the container named Storage gets the new limit, and the restrictions on other
            // containers are not touched.
            var containerWeight = ContainerUtility.GetContainerRestriction<ContainerWeightRestriction>(GetContainerByName("Storage"));
            containerWeight.UpdateWeightRestriction(weight);
            StorageChanged?.Invoke();
        }

        /// <summary>
        /// Each container in order is offered what the containers before it did not take. Offering
        /// stops once the running total reaches the item's StackCount.
        /// </summary>
        public int AddItem(IItem item)
        {
            int itemsAdded = 0;

            foreach (var container in _itemContainer)
            {
                // The first offer passes the original item, and later offers build a new Item of
                // the same definition holding the remainder. For example, with a stack of 10, if
                // the first container takes 6, the second is offered a new stack of 4.
                itemsAdded += container.AddItem(itemsAdded == 0 ? item : new Item(item.Definition, item.StackCount - itemsAdded));
                
                if (itemsAdded >= item.StackCount)
                    break;
            }
            
            // The result is the sum the containers reported, so it is below StackCount when they
            // could not take everything.
            return itemsAdded;
        }

        public int AddItemsWithId(int itemId, int amountToAdd)
        {
            // Zero or negative amounts return 0 without touching any container.
            if (amountToAdd <= 0)
                return 0;

            int itemsAdded = 0;

            foreach (var container in _itemContainer)
            {
                // Each container is asked only for the amount still missing: if 10 are wanted and
                // the first adds 7, the second is asked for 3.
                itemsAdded += container.AddItem(itemId, amountToAdd - itemsAdded);
               
                if (itemsAdded >= amountToAdd)
                    break;
            }
            
            return itemsAdded;
        }

        public bool RemoveItem(IItem item)
        {
            foreach (var container in _itemContainer)
            {
                // Stops at the first container that reports a removal, so the item is taken from
                // at most one container.
                if (container.RemoveItem(item))
                    return true;
            }
            
            return false;
        }

        public int RemoveItemsWithId(int itemId, int amountToRemove)
        {
            if (amountToRemove <= 0)
                return 0;
            
            int removed = 0;
            
            foreach (var container in _itemContainer)
            {
                // Removal works like adding by id: if 5 are wanted and the first container gives
                // up 2, the next is asked for 3.
                removed += container.RemoveItem(itemId, amountToRemove - removed);
                
                if(removed >= amountToRemove)
                    break;
            }

            return removed;
        }

        public bool ContainsItem(IItem item)
        {
            foreach (var container in _itemContainer)
            {
                if (container.ContainsItem(item))
                {
                    return true;
                }
            }
            
            return false;
        }

        public bool ContainsItem(ItemDefinition definition)
        {
            foreach (var container in _itemContainer)
            {
                // Matches by definition whatever the stack count and skips empty slots,
                // enumerating each container's slots.
                if(container.Any(x => x.HasItem && x.Item.Definition.Equals(definition)))
                    return true;
            }

            return false;
        }

        private void RemoveAllContainers()
        {
            // The list is still null when a load arrives before Awake, and then there is nothing
            // to unhook.
            if (_itemContainer == null)
                return;
            
            foreach (var container in _itemContainer)
            {
                container.ContainerChanged -= OnInventoryChanged;
                container.SlotChanged -= OnItemChanged;
            }

            _itemContainer.Clear();
            StorageChanged?.Invoke();
        }

        private void OnInventoryChanged()
        {
            StorageChanged?.Invoke();
        }

        private void OnItemChanged(ItemSlot.CallbackContext context)
        {
            ItemChanged?.Invoke(context);
        }

        #region Save Load

        public void LoadMembers(object[] members)
        {
            // The first member must be the List<IItemContainer> that SaveMembers wrote, and each
            // entry must be a concrete ItemContainer for OnLoad.
            var containers = (List<IItemContainer>)members[0];

            // Existing containers are unhooked and dropped first, so a load replaces the contents
            // rather than merging with them.
            RemoveAllContainers();
            // The list is created here when the load comes before Awake, and Awake then sees it
            // and skips the generators.
            _itemContainer ??= new List<IItemContainer>();
            
            foreach (var container in containers)
            {
                ((ItemContainer)container).OnLoad();
                // Passing false keeps ContainersCountChanged silent during the load, while
                // StorageChanged still fires per container.
                AddContainer(container, false);
            }
        }

        public object[] SaveMembers()
        {
            return new object[] { _itemContainer };
        }

        #endregion
    }
}
