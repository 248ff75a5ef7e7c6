/*
 * Builds one employee's tab: fills the name and required-level text, spawns a ShiftUI per work
 * shift, and switches the locked and unlocked views whenever the employee reports a reputation
 * update.
 */
using TMPro;
using UnityEngine;
using _Project.Scripts.Runtime.GUi.Utilities;

namespace _Project.Scripts.Runtime.Employee.Manager.GUI
{
    public class EmployeeTabUI : MonoBehaviour
    {
        [SerializeField] private ShiftUI shiftUiPrefab;
        [SerializeField] private Transform shiftUiParent;
        [SerializeField] private TextMeshProUGUI employeeName;
        [SerializeField] private TextMeshProUGUI lockedText;
        [SerializeField] private View lockedView;
        [SerializeField] private View unlockedView;
        
        private EmployeeData _employeeData;

        /// <summary>
        /// Each call instantiates another set of shift rows and adds another OnUpdateState
        /// subscription, so call it once per tab.
        /// </summary>
        public void SetUp(EmployeeData employeeData)
        {
            _employeeData = employeeData;
            
            lockedText.text = "Reach Level " + _employeeData.RequiredLevel;
            employeeName.text = employeeData.Name;

            foreach (var shiftData in employeeData.WorkShifts)
            {
                var shift = Instantiate(shiftUiPrefab, shiftUiParent);
                shift.Setup(shiftData);
            }
            
            employeeData.OnUpdateState += UpdateGeneralData;
            // Run immediately so the views match the current level before any event arrives.
            UpdateGeneralData();
        }

        public void UpdateGeneralData()
        {
            var isRequiredLevelReached = _employeeData.IsRequiredLevelReached();
            lockedView.SetActive(!isRequiredLevelReached);
            unlockedView.SetActive(isRequiredLevelReached);
        }
    }
}
