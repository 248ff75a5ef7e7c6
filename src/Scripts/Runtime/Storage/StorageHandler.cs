/*
 * Character module for storage inspection. Inspect passes null to the wieldables controller,
 * unlocks the cursor, pushes an escape callback and the storage input context, then raises
 * OnInspectionStarted. StopInspection removes the cursor unlocker and the escape callback, pops
 * the context and raises OnInspectionEnded. StorageActive guards both calls, so repeated calls do
 * nothing.
 */
using System;
using RenvaVo;
using RenvaVo.InputSystem;
using RenvaVo.SydaRix.Code.Runtime.Character;
using UnityEngine;

namespace _Project.Scripts.Runtime.Storage
{
    public class StorageHandler : CharacterBehaviour, IStorageHandler, ICharacterModule
    {
        [SerializeField] 
        private InputContextGroup _storageContext;

        public Action OnInspectionStarted { get; set; }
        
        public Action OnInspectionEnded { get; set; }
        
        public bool StorageActive { get; private set; }

        public void Inspect()
        {
            if (StorageActive)
                return;

            StorageActive = true;
            
            // The second argument works out to 1.3.
            GetModule<IWieldablesController>().TryEquipWieldable(null, .65f * 2);
            
            CursorLocker.AddCursorUnlocker(this);
            
            InputManager.PushEscapeCallback(ForceStopInspection);
            InputManager.PushContext(_storageContext);
         
            OnInspectionStarted?.Invoke();
        }

        public void StopInspection()
        {
            if (!StorageActive)
                return;
            
            CursorLocker.RemoveCursorUnlocker(this);           
            InputManager.PopEscapeCallback(ForceStopInspection);
            
            OnEndInspection();
            OnInspectionEnded?.Invoke();
        }

        /// <summary>
        /// Registered as the escape callback, so the escape path ends inspection the same way
        /// StopInspection does.
        /// </summary>
        private void ForceStopInspection()
        {
            StopInspection();
        }

        private void OnEndInspection()
        {
            // StorageActive is cleared before OnInspectionEnded fires, so its handlers already see
            // the inspection as over.
            StorageActive = false;

            InputManager.PopContext(_storageContext);
        }
    }
}
