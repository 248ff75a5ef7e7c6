/*
 * Tracks registered vending machines and rations their use. A use request only looks for a machine
 * every few requests, and it only succeeds when a machine with stock exists and the game clock is
 * inside the StartTime to EndTime window. Machines are added and removed without duplicates, and
 * counts are exposed to other services.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Common.Utilites.TimeUtils;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.Workstations;
using _Project.Scripts.Runtime.World;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.VendingMachines
{
    public class VendingMachinesManager : MonoBehaviour, IVendingMachinesManager, IGameService
    {
        /// <summary>
        /// Number of requests that must fail after a successful use before the next attempt to find
        /// a machine.
        /// </summary>
        [SerializeField]
        private int _clintNumberBVendingMachineUse = 5;
        
        private List<VendingMachine> _activeVendingMachines = new();

        private int _currentUseVendingMachineRequests;
        
        [field: SerializeField]
        public TimeData StartTime { get; private set; }
        [field: SerializeField]
        public TimeData EndTime { get; private set; }
        public int VendingMachinesCount => _activeVendingMachines.Count;

        private void Awake()
        {
            // Starting at the threshold lets the very first request try for a machine.
            _currentUseVendingMachineRequests = _clintNumberBVendingMachineUse;
        }

        public int GetActiveVendingMachines()
        {
            return _activeVendingMachines.Count(x=>x.ExistsSupplies());
        }

        public bool TryUseVendingMachine(out VendingMachine vendingMachine)
        {
            vendingMachine = null;
            if(_activeVendingMachines == null || _activeVendingMachines.Count == 0) { return false; }
            // Example with the default of 5: after a success the counter is 0, the next five calls
            // only raise it to 5, and the sixth call tries again. A failed try at the threshold
            // leaves the counter at or above it, so every later call retries.
            if (_currentUseVendingMachineRequests >= _clintNumberBVendingMachineUse)
            {
                // The machine is picked before the time check, so the out value can already hold a
                // machine even when false is returned; callers should go by the return value.
                if (TryGetRandomAvailableToUseVendingMachine(out vendingMachine) && IsInTime())
                {
                    _currentUseVendingMachineRequests = 0;
                    return true;
                }
            }

            _currentUseVendingMachineRequests++;
            return false;
        }

        private bool IsInTime()
        {
            return ServiceLocator.Get<ITimeManager>().GetTimeData().IsTimeInRange(StartTime, EndTime);
        }

        public void AddVendingMachine(VendingMachine vendingMachine)
        {
            if(_activeVendingMachines.Contains(vendingMachine)) { return; }
            _activeVendingMachines.Add(vendingMachine);
        }

        public void RemoveVendingMachine(VendingMachine vendingMachine)
        {
            if(!_activeVendingMachines.Contains(vendingMachine)) { return; }
            _activeVendingMachines.Remove(vendingMachine);
        }

        private bool TryGetRandomAvailableToUseVendingMachine(out VendingMachine vendingMachine)
        {
            vendingMachine = null;
            if(_activeVendingMachines == null) { return false; }
            var availableVendingMachine = _activeVendingMachines.Where(x => x.CurrentQuantity > 0);
            var vendingMachines = availableVendingMachine as VendingMachine[] ?? availableVendingMachine.ToArray();
            if (vendingMachines.Any())
            {
                // Random.Range with ints excludes its upper bound, so the index stays inside the
                // array.
                vendingMachine = vendingMachines[Random.Range(0, vendingMachines.Count())];
            }
            
            return vendingMachine != null;
        }
    }
}
