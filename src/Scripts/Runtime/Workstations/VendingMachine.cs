/*
 * Vending machine that keeps a stock count, refills from the character's inventory, earns currency
 * on each sale and holds a queue of users in arrival order. Users join the queue and call
 * GetQueueDistance to find where to stand. Only the head of the queue can claim the machine
 * through TryStartUse, which takes it out of the queue, and EndUse frees the machine again.
 * Placement and removal register and unregister the machine with the vending machines manager, and
 * only the stock count is saved and restored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.OfficeComputer;
using _Project.Scripts.Runtime.VendingMachines;
using RenvaVo;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Input;
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.Workstations
{
    public class VendingMachine : Interactable, IVendingPlace, ISaveableComponent, IBuildablePlace, IBuildableRemove
    {
        [SerializeField, DataReferenceDetails(HasAssetReference = true, HasIcon = true)] private DataIdReference<ItemDefinition> _supplyDefinition = new DataIdReference<ItemDefinition>(0);
        [SerializeField] private Transform _vendingPlace;
        [SerializeField] private Transform _cameraPoint;
        [SerializeField] private int _maxQuantity = 100;
        [SerializeField] private int _additiveQuantity = 20;
        [SerializeField] private int _removableSupply = 1;
        [SerializeField] private int _incomePerSupply = 5;
        [SerializeField] private float _queueElementsOffset = 1f;
        /// <summary>
        /// Index 0 is the next user allowed to start.
        /// </summary>
        private List<IQueueElement> _queue = new List<IQueueElement>();

        public Action OnChangedSupplyAmount;
        public UnityEvent OnAddSupplies;
        public UnityAction OnUse;
        
        private int _currentQuantity;
        public IQueueElement CurrentUser { get; private set; }

        public Transform VendingPlace => _vendingPlace;
        public ItemDefinition Supply => _supplyDefinition.Def;
        public Vector3 Position => _cameraPoint.position;
        public Vector3 Rotation => _cameraPoint.eulerAngles;
        
        public int CurrentQuantity => _currentQuantity;
        public int MaxQuantity => _maxQuantity;
        public int Income => _incomePerSupply;

        public bool ExistsSupplies()
        {
            // True while one sale's worth of stock remains; with the default of 1, any stock above
            // zero counts.
            return (_currentQuantity - _removableSupply) >= 0;
        }

        public bool CanAddSupplies()
        {
            // A refill needs room for a whole batch: with a maximum of 100 and a batch of 20,
            // stock 80 passes but 81 fails.
            return (_maxQuantity - _currentQuantity) >= _additiveQuantity;
        }

        public void OnPurchase()
        {
            // Income is paid before stock drops, and the clamp keeps stock from going below zero.
            ServiceLocator.Get<ICurrencyManager>().AddCurrency(_incomePerSupply);
            _currentQuantity = Mathf.Clamp(_currentQuantity - _removableSupply, 0, _maxQuantity);
            OnChangedSupplyAmount?.Invoke();
        }

        public void AddSupplies()
        {
            OnAddSupplies?.Invoke();
            _currentQuantity = Mathf.Clamp(_currentQuantity + _additiveQuantity, 0, _maxQuantity);
            OnChangedSupplyAmount?.Invoke();
        }
        
        public bool TryStartUse(IQueueElement user)
        {
            // Only the front of the queue may start, and only while no one else is using the
            // machine.
            if (CurrentUser == null && _queue.Contains(user) && _queue.First() == user)
            {
                OnUse?.Invoke();
                CurrentUser = user;
                // Removing the new user notifies the remaining users so they can move forward.
                RemoveFromQueue(user);
                return true;
            }
            return false;
        }

        public float GetQueueDistance(IQueueElement user)
        {
            // Users who are not in the queue, and the user at its head, both stand at distance 1.
            if (!_queue.Contains(user) || _queue.First() == user)
            {
                return 1.0f;
            }

            float baseDistance = 1.0f + _queueElementsOffset;

            int indexInQueue = _queue.IndexOf(user);

            // Later users stand one offset past the head: with an offset of 1, index 1 gives 3 and
            // index 2 gives 4.
            return baseDistance + indexInQueue * _queueElementsOffset;
        }

        public void EndUse(GameObject user)
        {
            // Clears the current user whatever object is passed in.
            CurrentUser = null;
        }

        public override void OnInteract(InteractionType interactionType, ICharacter character)
        {
            // A refill takes one supply item from the inventory but adds a whole batch, and it is
            // refused when the batch would not fit.
            if (interactionType == InteractionType.Interact && character.TryGetModule(out IVendingMachine vendingMachine) && CanAddSupplies() && character.Inventory.ContainsItem(_supplyDefinition.Def))
            {
                character.Inventory.RemoveItemsWithId(_supplyDefinition.Id, 1);
                AddSupplies();
            }
        }
        
        public void JoinToQueue(IQueueElement user)
        {
            if (_queue.Contains(user)) return;
            _queue.Add(user);
            // Every queued user, including the one just added, is told the queue changed; a user
            // who is already queued is ignored above.
            _queue.ForEach(x => x.OnQueueUpdated());
        }

        public void RemoveFromQueue(IQueueElement user)
        {
            if (!_queue.Contains(user)) return;
            _queue.Remove(user);
            _queue.ForEach(x => x.OnQueueUpdated());
        }

        public void OnPlace()
        {
            ServiceLocator.Get<IVendingMachinesManager>().AddVendingMachine(this);
        }

       public void OnRemove()
        {
            ServiceLocator.Get<IVendingMachinesManager>().RemoveVendingMachine(this);
        }

        public void LoadMembers(object[] members)
        {
            // Expects a boxed int at index 0, as written by SaveMembers.
            _currentQuantity = (int)members[0];
        }

        public object[] SaveMembers()
        {
            return new object [1] {_currentQuantity};
        }
    }
}
