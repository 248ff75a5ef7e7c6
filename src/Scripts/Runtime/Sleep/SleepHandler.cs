using System.Collections;
using _Project.Scripts.Runtime.GUi.Sleeping;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.Vitals;
using RenvaVo;
using RenvaVo.InputSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.Sleep
{
    /// <summary>
    /// The character's sleep. Sleeping opens the hours panel; the chosen hours fade the screen out,
    /// move the sky clock on, refill the energy and fade the screen back in. Closing the panel ends
    /// the sleep without sleeping.
    /// </summary>
    public class SleepHandler : CharacterBehaviour, ISleepHandler
    {
        [SerializeField] private float _fadeDuration = 1f;

        private IEnergyManager _energyManager;
        private Coroutine _sleepRoutine;

        public bool SleepActive { get; private set; }

        public Vector3 LastSleepPosition { get; private set; }

        public Quaternion LastSleepRotation { get; private set; }

        protected override void OnBehaviourEnabled()
        {
            _energyManager = GetModule<IEnergyManager>();
        }

        public void Sleep(ISleepingPlace sleepingPlace)
        {
            if (SleepActive)
                return;

            LastSleepPosition = sleepingPlace.SleepPosition;
            LastSleepRotation = Quaternion.Euler(sleepingPlace.SleepRotation);
            OpenSleepUI();
        }

        /// <summary>
        /// Sleeps where the character stands.
        /// </summary>
        public void Sleep()
        {
            if (SleepActive)
                return;

            LastSleepPosition = Character.transform.position;
            LastSleepRotation = Character.transform.rotation;
            OpenSleepUI();
        }

        private void OpenSleepUI()
        {
            SleepActive = true;
            CursorLocker.AddCursorUnlocker(this);
            InputManager.PushEscapeCallback(CloseSleepUI);
            ServiceLocator.Get<ISleepingUIHandler>().EnableUI(StartSleep, CloseSleepUI);
        }

        /// <summary>
        /// Runs once per opening: a second click while the screen fades is ignored.
        /// </summary>
        private void StartSleep(int hours)
        {
            if (_sleepRoutine != null)
                return;

            InputManager.PopEscapeCallback(CloseSleepUI);
            _sleepRoutine = StartCoroutine(SleepRoutine(hours));
        }

        private IEnumerator SleepRoutine(int hours)
        {
            IFadeManager fadeManager = ServiceLocator.Get<IFadeManager>();

            fadeManager.ToggleFadeValue(_fadeDuration, true);
            yield return new WaitForSeconds(_fadeDuration);

            ServiceLocator.Get<ISleepingUIHandler>().DisableUI();
            MoveClockOn(hours);
            _energyManager.Energy = _energyManager.MaxEnergy;

            fadeManager.ToggleFadeValue(_fadeDuration, false);
            yield return new WaitForSeconds(_fadeDuration);

            _sleepRoutine = null;
            EndSleep();
        }

        private void CloseSleepUI()
        {
            if (_sleepRoutine != null)
                return;

            InputManager.PopEscapeCallback(CloseSleepUI);
            ServiceLocator.Get<ISleepingUIHandler>().DisableUI();
            EndSleep();
        }

        private void EndSleep()
        {
            CursorLocker.RemoveCursorUnlocker(this);
            SleepActive = false;
        }

        /// <summary>
        /// Keeps the minutes and seconds; 22:30 on day 365 plus 6 hours gives 04:30 on day 1 of the
        /// next year.
        /// </summary>
        private static void MoveClockOn(int hours)
        {
            EnviroTime time = EnviroSky.instance.GameTime;
            int totalHours = time.Hours + hours;
            int day = time.Days + totalHours / 24;
            int year = time.Years;

            if (day > time.DaysInYear)
            {
                day -= time.DaysInYear;
                year++;
            }

            EnviroSkyMgr.instance.SetTime(year, day, totalHours % 24, time.Minutes, time.Seconds);
        }
    }
}
