/*
 * When the player UI attaches, creates one EmployeeTabUI per entry of the employees service and
 * hands it that EmployeeData.
 */
using RenvaVo.UISystem;
using UnityEngine;
using _Project.Scripts.Runtime.LocatorServices;

namespace _Project.Scripts.Runtime.Employee.Manager.GUI
{
    public class EmployeeUI : PlayerUIBehaviour
    {
        [SerializeField] private EmployeeTabUI employeeTabUIPrefab;
        [SerializeField] private Transform employeeTabUiParent;

        private IEmployeesManager _employeesManager;

        protected override void OnAttachment()
        {
            _employeesManager = ServiceLocator.Get<IEmployeesManager>();
            
            // Tabs appear in the same order as EmployeesData.
            foreach (var data in _employeesManager.EmployeesData)
            {
                var employeeTab = Instantiate(employeeTabUIPrefab, employeeTabUiParent);
                employeeTab.SetUp(data);
            }
        }
    }
}
