/*
 * Relays the office computer's inspection start and end events to UnityEvents set up in the
 * inspector, subscribing on attachment and unsubscribing on detachment.
 */
using _Project.Scripts.Runtime.OfficeComputer;
using _Project.Scripts.Runtime.Workstations;
using RenvaVo.UISystem;
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.UISystem.Computer
{
    public class ComputerInspectionTrigger : PlayerUIBehaviour
    {
        [SerializeField]
        private UnityEvent m_InspectionStarted;
        [SerializeField]
        private UnityEvent m_InspectionStopped;

        protected override InitMode GetInitMode() => InitMode.Awake;

        protected override void OnAttachment()
        {
            var computer = GetModule<IOfficeComputer>();
            // Passing Invoke as a method group builds a delegate equal to the one removed in
            // OnDetachment, because both bind the same UnityEvent instance and method.
            computer.OnInspectionStarted += m_InspectionStarted.Invoke;
            computer.OnInspectionEnded += m_InspectionStopped.Invoke;

            // If the computer is already active at attachment, its start event has already fired,
            // so listeners are brought up to date here.
            if (computer.ComputerActive)
            {
                m_InspectionStarted.Invoke();
            }
        }

        protected override void OnDetachment()
        {
            var computer = GetModule<IOfficeComputer>();
            computer.OnInspectionStarted -= m_InspectionStarted.Invoke;
            computer.OnInspectionEnded -= m_InspectionStopped.Invoke;
        }
    }
}
