/*
 * Builds a snapshot of display figures for the object above this component in the hierarchy. When
 * an ObjectIncomeManager is found, the snapshot is an income breakdown; when a VendingMachine is
 * found, it holds name, income and supply counts. Awake looks up the three parent components once,
 * and GetData reads them fresh into a new record on each call. InfoModified is raised by the
 * vending machine's supply-change event; this code only ever sets it to true, so whoever reads it
 * decides when to clear it.
 */
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.IncomeSystem;
using _Project.Scripts.Runtime.Workstations;
using UnityEngine;

namespace _Project.Scripts.Runtime.ParkingSystem
{
    public class DisplayInfoCollider : MonoBehaviour
    {
        private ObjectIncomeManager _incomeManager;
        private VendingMachine _vendingMachine;
        private Buildable _buildable;

        public bool InfoModified { get; set; }

        private void Awake()
        {
            _buildable = GetComponentInParent<Buildable>();
            _incomeManager = GetComponentInParent<ObjectIncomeManager>();
            _vendingMachine = GetComponentInParent<VendingMachine>();
            // Only a vending machine feeds InfoModified; with a parking lot parent the flag
            // changes only when callers set it.
            if (_vendingMachine)
            {
                _vendingMachine.OnChangedSupplyAmount += () => InfoModified = true;
            }
        }

        public DisplayInfoData GetData()
        {
            // The income manager takes precedence, so an object with both components yields
            // ParkingLotData. With neither component the method returns null, so callers must
            // check for it.
            DisplayInfoData data = null;
            
            if (_incomeManager != null)
            {
                data = new ParkingLotData()
                {
                    Total = _incomeManager.CurrentIncomeAmount,
                    Base = _incomeManager.BaseIncomeAmount,
                    ParkingStaff = _incomeManager.GetIncomeAmountByCategory(IncomeModifierCategory.ParkingStaff),
                    Decor = _incomeManager.GetIncomeAmountByCategory(IncomeModifierCategory.Decor),
                };
            }
            else if(_vendingMachine != null)
            {
                // Assumes a Buildable parent is present as well; _buildable is read here without a
                // null check.
                data = new VendingMachineData()
                {
                    Name = _buildable.Definition.Name,
                    Income = _vendingMachine.Income,
                    CurrentSupplies = _vendingMachine.CurrentQuantity,
                    TotalSupplies = _vendingMachine.MaxQuantity
                };
            }
            

            return data;
        }
    }

    /// <summary>
    /// Empty base record, so GetData can return either shape; callers tell the two apart by their
    /// runtime type.
    /// </summary>
    public record DisplayInfoData
    {
        
    }

    public record ParkingLotData : DisplayInfoData
    {
        public float Total;
        public float Base;
        public float ParkingStaff;
        public float Decor;
        
    }
    
    public record VendingMachineData : DisplayInfoData
    {
        public string Name;
        public float Income;
        public int TotalSupplies;
        public int CurrentSupplies;
    }
}
