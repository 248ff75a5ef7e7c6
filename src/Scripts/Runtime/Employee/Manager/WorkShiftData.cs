/*
 * Holds one shift's hire, start and end times, its price and four state flags, and answers which
 * step is due at the current game time. A one-time request or auto-work makes the shift eligible
 * between HireTime and StartTime. StartHire sets IsHiring, StartWork in the StartTime–EndTime
 * range switches to IsWorking, and CanEndWork fires once the time leaves that range. Every
 * state-changing method except SetSaveData raises OnChangeData.
 */
using System;
using _Project.Scripts.Runtime.Common.Utilites.TimeUtils;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.World;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.Manager
{
    [Serializable]
    public class WorkShiftData
    {
        [field: SerializeField] public int ID { get; private set; }
        [field: SerializeField] public TimeData HireTime { get; private set; }
        [field: SerializeField] public TimeData StartTime { get; private set; }
        [field: SerializeField] public TimeData EndTime { get; private set; }
        [field: SerializeField] public int Price { get; private set; }
        public event Action OnChangeData;
        
        
        /// <summary>
        /// A one-time request that StartHire clears, so it covers a single shift; IsAutoWorking
        /// stays set across shifts.
        /// </summary>
        public bool IsOnceEmployed {get ; private set;}
        public bool IsAutoWorking { get; private set; }
        public bool IsHiring { get; private set; }
        public bool IsWorking  { get; private set; }
      
        #region Public

        public void ActivateOnceEmployed()
        {
            IsOnceEmployed = true;
            OnChangeData?.Invoke();
        }

        /// <summary>
        /// Позволяет отменить разовый найм, пока не наступило время найма
        /// </summary>
        public bool CanCancelOnceEmployed()
        {
            if (!IsOnceEmployed)
            {
                return false;
            }

            TimeData currentTime = ServiceLocator.Get<ITimeManager>().GetTimeData();

            // Compares the hour first, then the minute on the same hour. With HireTime 8:30, 8:29
            // allows cancelling and 8:30 does not.
            return currentTime.hour < HireTime.hour || (currentTime.hour == HireTime.hour && currentTime.minute < HireTime.minute);
        }

        public void CancelOnceEmployed()
        {
            IsOnceEmployed = false;
            OnChangeData?.Invoke();
        }

        public void CancelAutoWork()
        {
            IsAutoWorking = false;
            OnChangeData?.Invoke();
        }

        public void ToggleAutoWork() {
            IsAutoWorking = !IsAutoWorking;
            OnChangeData?.Invoke();
        }
        
        public bool CanStartHire()
        {
            var currentTime = ServiceLocator.Get<ITimeManager>().GetTimeData();

            // Only an idle shift with a pending request qualifies; a shift already hiring or
            // working never re-triggers, so EmployeeData charges once per hire.
            if ((IsOnceEmployed || IsAutoWorking) && !IsHiring && !IsWorking)
            {
                return currentTime.IsTimeInRange(HireTime, StartTime);
            }

            return false;
        }

        public bool CanPay() => ServiceLocator.Get<ICurrencyManager>().GetCurrencyAmount() >= Price;
        
        public void StartHire()
        {
            IsOnceEmployed = false;
            IsHiring = true;
            OnChangeData?.Invoke();
        }

        public bool CanStartWork()
        {
            var currentTime = ServiceLocator.Get<ITimeManager>().GetTimeData();
            
            // Requires a prior StartHire, so a shift cannot go straight from requested to working.
            return IsHiring && !IsWorking && currentTime.IsTimeInRange(StartTime, EndTime);
        }

        public void StartWork()
        {
            // Hiring and working are exclusive; of the request flags, only IsAutoWorking carries
            // into the working state.
            IsOnceEmployed = false;
            IsHiring = false;
            IsWorking = true;
            OnChangeData?.Invoke();
        }

        public bool CanEndWork()
        {
            var currentTime = ServiceLocator.Get<ITimeManager>().GetTimeData();
            // True as soon as the time is outside StartTime–EndTime; EmployeeData checks this only
            // after the hire and start checks fail.
            return IsWorking && !currentTime.IsTimeInRange(StartTime, EndTime);
        }

        public void EndWork()
        {
            // With IsAutoWorking still set, the shift becomes eligible again at its next hire
            // window.
            IsWorking = false;
            OnChangeData?.Invoke();
        }

        #endregion
        
        #region Save

        /// <summary>
        /// Raises no OnChangeData; for active shifts, the StartHire and StartWork calls in
        /// LoadMembers raise it.
        /// </summary>
        public void SetSaveData(ShiftSavable saveData)
        {
        	 IsWorking = saveData.isActive;
            IsHiring = saveData.isHiring;
            IsOnceEmployed = saveData.isOnceEmployed;
            IsAutoWorking = saveData.isAutoWorking;
        }

        public ShiftSavable GetSaveData()
        {
            return new ShiftSavable()
            {
                id = ID,
                isActive = IsWorking,
                isHiring = IsHiring,
                isOnceEmployed = IsOnceEmployed,
                isAutoWorking = IsAutoWorking
            };
        }
        
        #endregion

     
    }
}
