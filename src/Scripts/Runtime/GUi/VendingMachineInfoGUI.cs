/*
 * Shows a vending machine's name, income and supply count while the player inspects one. On
 * attachment it subscribes to the detector module's inspect start and stop events, and on
 * detachment it removes them; with no detector module, neither step does anything.
 */
namespace _Project.Scripts.Runtime.GUi
{
    using _Project.Scripts.Runtime.Interaction;
    using _Project.Scripts.Runtime.ParkingSystem;
    using RenvaVo.UISystem;
    using TMPro;
    using UnityEngine;

    public class VendingMachineInfoGUI : PlayerUIBehaviour
    {
        [SerializeField] private TextMeshProUGUI _name;
        [SerializeField] private TextMeshProUGUI _income;
        [SerializeField] private TextMeshProUGUI _supplies;
        [SerializeField] private Utilities.View _view;

        protected override void OnAttachment()
        {
            base.OnAttachment();
            
            if (!TryGetModule(out IDisplayInfoDetector detector))
                return;

            detector.OnStartInspect += ShowInfo;
            detector.OnStopInspect += Disable;
        }

        protected override void OnDetachment()
        {
            base.OnDetachment();
            
            if (!TryGetModule(out IDisplayInfoDetector detector))
                return;

            detector.OnStartInspect -= ShowInfo;
            detector.OnStopInspect -= Disable;
        }

        private void ShowInfo(DisplayInfoData data)
        {
            // Other data types hide this panel, so only vending machine data appears here.
            // Supplies read as current over total, for example 4/10.
            if (data is VendingMachineData vendingMachineData)
            {
                _name.text = vendingMachineData.Name;
                _income.text = $"{vendingMachineData.Income.ToString()}$";
                _supplies.text = $"{vendingMachineData.CurrentSupplies.ToString()}/{vendingMachineData.TotalSupplies.ToString()}";
                _view.Enable();
            }
            else
            {
                _view.Disable();
            }
        }

        private void Disable()
        {
            _view.Disable();
        }
    }
}
