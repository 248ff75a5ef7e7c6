/*
 * Advances an employee's work shifts every frame. For each WorkShiftData it asks the shift which
 * step is due, charges the shift price through the currency service when hiring starts, and passes
 * hire, start and end of work to an IWorkerManager on the same GameObject. Reputation max-level
 * updates are relayed as OnUpdateState so the UI can re-check the level lock. Saving writes each
 * shift's flags as a ShiftSavable array. Loading replays shifts that were mid-hire or mid-work
 * through StartHire and then StartWork, so the worker manager catches up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Common.Utilites.TimeUtils;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.GUi.Notifications;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ReputationSystem;
using _Project.Scripts.Runtime.World;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.Manager
{
    public class EmployeeData : MonoBehaviour, ISaveableComponent
    {
        [field: SerializeField] public int Id { get; private set; }
        [field: SerializeField] public string Name { get; private set; }
        [field: SerializeField] public int RequiredLevel { get; private set; }
        [SerializeField] public List<WorkShiftData> WorkShifts = new();
        
        /// <summary>
        /// Raised on every max reputation level update; listeners are not told the new level and
        /// re-query IsRequiredLevelReached.
        /// </summary>
        public event Action OnUpdateState;
        
        [SerializeField] private NotificationSender _notification;

        private IWorkerManager _workerManager;
        
        private IReputationManager _reputationManager;
        private ITimeManager _timeManager;

        /// <summary>
        /// Built once in Awake from the Name serialized at that moment.
        /// </summary>
        private string _message;
        
        private void Awake()
        {
          _workerManager = GetComponent<IWorkerManager>();
            _reputationManager = ServiceLocator.Get<IReputationManager>();
            _timeManager = ServiceLocator.Get<ITimeManager>();

            _reputationManager.OnReputationMaxLevelUpdated += () => { OnUpdateState?.Invoke(); };
            _message = Name + " paying required";
        }

        private void Update()
        {
            // The branches are exclusive, so a shift moves at most one step per frame; hiring and
            // then starting work take at least two frames.
            foreach (var shift in WorkShifts)
            {
               if (shift.CanStartHire())
                {
                    // Payment is checked only when hiring is due. For example, with 80 currency
                    // and Price 100 the hire fails and both request flags are cleared.
                    // CanStartHire then stays false, so the notification is not sent again on the
                    // next frame.
                    if (shift.CanPay())
                    {
                        ServiceLocator.Get<ICurrencyManager>().SubtractCurrency(shift.Price);
                        StartHire(shift); 
                    }
                    else
                    {
                        _notification.Send(_message, true);
                        shift.CancelOnceEmployed();
                        shift.CancelAutoWork();
                    }
                }
                else if (shift.CanStartWork())
                {
                    StartWork(shift); 
                }
                else if (shift.CanEndWork())
                {
                    EndWork(shift); 
                }
            }
        }

        /// <summary>
        /// Marks the shift as hiring before telling the worker manager. It looks the manager up
        /// again if the cached reference is null.
        /// </summary>
        private void StartHire(WorkShiftData shiftData)
        {
            shiftData.StartHire();
            
            if (_workerManager == null)
            {
                _workerManager = GetComponent<IWorkerManager>();
            }
            
            _workerManager?.StartHire(shiftData);
        }

        private void StartWork(WorkShiftData shiftData)
        {
           shiftData.StartWork();
            _workerManager?.StartWork(shiftData);
        }

        private void EndWork(WorkShiftData shiftData)
        {
            shiftData.EndWork();
            _workerManager?.EndWork(shiftData);
        }

        #region Public

        /// <summary>
        /// Unlocked when the reputation manager's max level is at least RequiredLevel; for example,
        /// level 3 with RequiredLevel 3 counts as reached.
        /// </summary>
        public bool IsRequiredLevelReached() => _reputationManager.GetMaxReputationLevel() >= RequiredLevel;

        #endregion
     


        #region Private

        /// <summary>
        /// Matches by hour first: any time whose hour lies in [StartTime.hour, EndTime.hour)
        /// matches regardless of minutes. The last two checks add minute-level matches on the start
        /// and end hours. For 9:30–17:15, 17:10 matches through the third check and 17:20 matches
        /// nothing. The first matching shift in list order wins; null if none match.
        /// </summary>
        private WorkShiftData GetShiftByHour(TimeData timeData)
        {
            foreach (var shift in WorkShifts)
            {
                if (timeData.hour >= shift.StartTime.hour && timeData.hour < shift.EndTime.hour)
                {
                    return shift;
                }

                if (timeData.hour == shift.StartTime.hour && timeData.minute >= shift.StartTime.minute)
                {
                    return shift;
                }

                if (timeData.hour == shift.EndTime.hour && timeData.minute < shift.EndTime.minute)
                {
                    return shift;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Matches the serialized ID, not the list index; returns null when no shift has that ID.
        /// </summary>
        private WorkShiftData GetShiftByID(int shiftID)
        {
            return WorkShifts.FirstOrDefault(x => x.ID == shiftID);
        }

        
     
        #endregion

        #region Save

        /// <summary>
        /// Expects members[0] to be the ShiftSavable array written by SaveMembers. Each entry finds
        /// its shift by id, so list order may differ between save and load.
        /// </summary>
        public void LoadMembers(object[] members)
        {
            var savedShifts = (ShiftSavable[])members[0];

            for (int i = 0; i < savedShifts.Length; i++)
            {
                var shiftData = GetShiftByID(savedShifts[i].id);
                shiftData.SetSaveData(savedShifts[i]);

                // Replays the runtime order: hire first, then work for a shift that was working.
                // No currency is charged on this path.
                if (shiftData.IsWorking || shiftData.IsHiring)
                {
                    _workerManager = GetComponent<IWorkerManager>();
                    StartHire(shiftData);

                    if (shiftData.IsWorking)
                    {
                        StartWork(shiftData);
                    }
                }
            }
        }

        /// <summary>
        /// One ShiftSavable per shift in list order, wrapped as the single element that LoadMembers
        /// reads back.
        /// </summary>
        public object[] SaveMembers()
        {
            var shifts = new ShiftSavable[WorkShifts.Count]; 

            for (int i = 0; i < shifts.Length; i++)
            {
                shifts[i] = WorkShifts[i].GetSaveData();
            }

            return new object[]
            {
                shifts
            };
        }

        #endregion
      
    
       
    }
}
