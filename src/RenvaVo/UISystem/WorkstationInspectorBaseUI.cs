/*
 * Broadcasts workstation inspections through two static events for each closed type T. Each
 * inspector subscribes to them only while attached to a player. An inspector tracks at most one
 * workstation: a new start ends the current one first, an end acts only for the workstation it
 * holds, and detaching ends whatever is still open.
 */
using UnityEngine.Events;

namespace RenvaVo.UISystem
{
    /// <summary>
    /// A player UI that follows the inspection of workstations of type T: StartInspection and EndInspection
    /// reach every attached inspector UI of that type.
    /// </summary>
    public abstract class WorkstationInspectorBaseUI<T> : PlayerUIBehaviour where T : class
    {
        /// <summary>
        /// Being static members of a generic class, these events exist once per type T, so
        /// inspectors of different workstation types do not hear each other.
        /// </summary>
        private static event UnityAction<T> s_InspectionStarted;
        private static event UnityAction<T> s_InspectionEnded;

        private T _workstation;

        public static void StartInspection(T workstation)
        {
            s_InspectionStarted?.Invoke(workstation);
        }

        public static void EndInspection(T workstation)
        {
            s_InspectionEnded?.Invoke(workstation);
        }

        protected abstract void OnInspectionStarted(T workstation);

        protected abstract void OnInspectionEnded(T workstation);

        protected override void OnAttachment()
        {
            s_InspectionStarted += HandleInspectionStarted;
            s_InspectionEnded += HandleInspectionEnded;
        }

        protected override void OnDetachment()
        {
            // After unsubscribing, any open inspection is ended, so subclasses always get an end
            // for each start.
            s_InspectionStarted -= HandleInspectionStarted;
            s_InspectionEnded -= HandleInspectionEnded;

            if (_workstation != null)
            {
                HandleInspectionEnded(_workstation);
            }
        }

        private void HandleInspectionStarted(T workstation)
        {
            // The current inspection is ended before the new one starts, so OnInspectionEnded
            // always precedes the next OnInspectionStarted.
            if (_workstation != null)
            {
                HandleInspectionEnded(_workstation);
            }

            _workstation = workstation;
            OnInspectionStarted(workstation);
        }

        private void HandleInspectionEnded(T workstation)
        {
            // The comparison is by reference, so an end for a workstation other than the tracked
            // one is ignored.
            if (_workstation != workstation)
            {
                return;
            }

            // The field is cleared before the callback, so the subclass sees no inspection in
            // progress.
            _workstation = null;
            OnInspectionEnded(workstation);
        }
    }
}
