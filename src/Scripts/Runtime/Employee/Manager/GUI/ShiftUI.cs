/*
 * Shows one work shift's price, number and time range, and switches its views to match the shift's
 * flags each time the shift raises OnChangeData. The underscore-prefixed methods forward button
 * presses to the shift. The shift's change event then redraws this row, so the buttons never
 * update views directly.
 */
using TMPro;
using UnityEngine;
using _Project.Scripts.Runtime.GUi.Utilities;

namespace _Project.Scripts.Runtime.Employee.Manager.GUI
{
    public class ShiftUI : MonoBehaviour
    {
        [SerializeField] private View activeShiftView;
        [SerializeField] private View autoActiveView;
        [SerializeField] private View employButtonView;
        [SerializeField] private View cancelEmplyButtonView;
        [SerializeField] private View enabledAutoButtonView;
        [SerializeField] private View disabledAutoButtonView;

        [SerializeField] private TextMeshProUGUI shiftId;
        [SerializeField] private TextMeshProUGUI shiftTimeFrom;
        [SerializeField] private TextMeshProUGUI shiftTimeTo;
        [SerializeField] private TextMeshProUGUI shiftPrice;
        
        private WorkShiftData _workShiftData;
        
        public void Setup(WorkShiftData shiftData)
        {
            _workShiftData = shiftData;
            _workShiftData.OnChangeData += UpdateData;

            UpdateData();
        }

        private void UpdateData()
        {
            shiftPrice.text = "$" + _workShiftData.Price;
            // IDs are shown one-based, so ID 0 appears as 1.
            shiftId.text = (_workShiftData.ID + 1).ToString();
            shiftTimeFrom.text = _workShiftData.StartTime.ToString();
            shiftTimeTo.text = _workShiftData.EndTime.ToString();

            // The auto-work button pair is set independently of the four state views below.
            enabledAutoButtonView.SetActive(_workShiftData.IsAutoWorking);
            disabledAutoButtonView.SetActive(!_workShiftData.IsAutoWorking);
            
            // All four state views are cleared first so that exactly one is enabled by the chain
            // below.
            activeShiftView.Disable(); 
            autoActiveView.Disable(); 
            employButtonView.Disable();
            cancelEmplyButtonView.Disable();

            // Priority order: an active hire or work shows the active view even when auto-work is
            // on. Otherwise auto-work comes next, then a pending one-time hire, which offers
            // cancel, and finally the employ button.
            if (_workShiftData.IsWorking || _workShiftData.IsHiring)
            {
                activeShiftView.Enable();
            }
            else if (_workShiftData.IsAutoWorking) { 
                autoActiveView.Enable();
            }
            else if (_workShiftData.IsOnceEmployed)
            {
                cancelEmplyButtonView.Enable();
            }
            else
            {
                employButtonView.Enable();
            }
        }

        public void _ToggleAutoWorking()
        {
           _workShiftData?.ToggleAutoWork();
        }
        
        public void _ActivateOnceEmployed()
        {
            _workShiftData?.ActivateOnceEmployed();
        }

        public void _CancelOnceEmployed()
        {
            _workShiftData?.CancelOnceEmployed();
        }
    }
}
