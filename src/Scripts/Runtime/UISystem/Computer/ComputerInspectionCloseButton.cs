/*
 * Button that ends the office computer's inspection when clicked; it adds its click listener on
 * attachment and removes it on detachment.
 */
using _Project.Scripts.Runtime.OfficeComputer;
using _Project.Scripts.Runtime.Workstations;
using RenvaVo.UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace _Project.Scripts.Runtime.UISystem.Computer
{
    public class ComputerInspectionCloseButton : PlayerUIBehaviour
    {
        protected override InitMode GetInitMode() => InitMode.Awake;
        
        protected override void OnAttachment()
        {
            Button button = GetComponent<Button>();
            button.onClick.AddListener(Close); 
        }

        protected override void OnDetachment()
        {
            Button button = GetComponent<Button>();
            button.onClick.RemoveListener(Close); 
        }

        private void Close()
        {
            // The computer module is resolved at click time rather than cached, so the click goes
            // to whichever module is attached at that moment.
            var computer = GetModule<IOfficeComputer>();
            computer.StopInspection();
        }
    }
}
