/*
 * Character behaviour that keeps the list of selectable abilities and runs the ability inspection
 * mode. The list starts with a main entry that equips nothing, and AddAbility appends entries that
 * equip a registered wieldable instance. TryStartInspection drops carried objects, empties the
 * hands, unlocks the cursor, pushes an escape callback and input context, and blurs the
 * background; StopInspection reverses each of these. Selecting an entry equips it, wires
 * auto-close and escape to return to the main ability, and then tries to end inspection. Starting
 * and stopping share one cooldown.
 */
using System;
using System.Collections.Generic;
using _Project.Scripts.Runtime.GUi.AbilitiesSelector;
using _Project.Scripts.Runtime.Weldable.Abilities;
using _Project.Scripts.Runtime.Wieldables.Managers;
using _Project.Scripts.Weldable;
using RenvaVo;
using RenvaVo.InputSystem;
using RenvaVo.SydaRix.Code.Runtime.Wieldables._Wieldables._Base;
using RenvaVo.UISystem;
using RenvaVo.WieldableSystem;
using UnityEngine;


namespace _Project.Scripts.Runtime.Weldable
{
    public class WeldableAbilitiesManager : CharacterBehaviour, IWeldableAbilitiesManager
    {
        /// <summary>
        /// Seconds after each inspection change during which TryStartInspection and
        /// TryStopInspection return false.
        /// </summary>
        [SerializeField, Range(0f, 10f)] private float toggleCooldown = 0.75f;
        [SerializeField] private InputContextGroup abilitiesContext;
        
        private readonly List<AbilityUsageData> _abilityUsage = new List<AbilityUsageData>();
        
        private IWieldablesController _wieldablesController;
        private IWieldableCarriableHandler _wieldableCarriableHandler;
        private AbilitiesWheelUI _abilitiesWheelUI;
        private IWieldable _currentWieldable;
        private bool _inspectionActive;
        /// <summary>
        /// -1 lets the first toggle through at once, since Time.time is never negative.
        /// </summary>
        private float _nextTimeCanToggle = -1f;
        
        public bool InspectionActive
        {
            get => _inspectionActive;
            private set
            {
                // Setting the same value does nothing: no cooldown reset and no event.
                if (value == _inspectionActive)
                    return;

                _inspectionActive = value;

                // For example, a change at Time.time 12 with the default 0.75 blocks toggling
                // until 12.75.
                _nextTimeCanToggle = Time.time + toggleCooldown;

                if (_inspectionActive)
                    InspectionStarted?.Invoke();
                else
                    InspectionEnded?.Invoke();
            }
        }

        public event UnityEngine.Events.UnityAction InspectionStarted;
        public event UnityEngine.Events.UnityAction InspectionEnded;

        protected override void OnBehaviourEnabled()
        {
            this.GetModule(out _wieldablesController);
            this.GetModule(out _wieldableCarriableHandler);

            AddMainAbility();
        }

        private void AddMainAbility()
        {
            // The main entry calls OnUISelectAbility with no argument, so selecting it equips
            // nothing.
            var mainAbility = new AbilityUsageData()
            {
                AbilityId = AbilityId.Main,
                OnUiSelect = () => OnUISelectAbility()
            };
            // Inserted at index 0 to keep the main entry first in the list.
            _abilityUsage.Insert(0, mainAbility);
        }

        public void AddAbility(Wieldable wieldablePrefab, AbilityId abilityId)
        {
            // One instance is registered per call, and the lambda captures it so selecting the
            // entry equips that instance.
            var instance = _wieldablesController.AddWieldable(wieldablePrefab, true, true);
            var ability = new AbilityUsageData
            {
                OnUiSelect = () => OnUISelectAbility(instance),
            };

            // AbilityId is set only when the prefab has a WieldableDataContainer; otherwise it
            // keeps the enum's default value.
            if (wieldablePrefab.TryGetComponent(out WieldableDataContainer dataContainer))
                ability.AbilityId = abilityId;
            
            _abilityUsage.Add(ability);
        }

        private void OnUISelectAbility(IWieldable wieldable = null)
        {
            // The bookkeeping below runs only when the controller accepts the equip, but
            // inspection is tried either way.
            if (_wieldablesController.TryEquipWieldable(wieldable, 1))
            {
                _currentWieldable = wieldable;

                if (_currentWieldable != null)
                {
                    // Subscribe replaces any earlier registration, and HolsteringEnded is removed
                    // before being added, so reselecting the same ability leaves one handler of
                    // each.
                    _currentWieldable.GetComponent<IWeldableAutoClose>().Subscribe(SetMainAbility);
                    _currentWieldable.HolsteringEnded -= OnHolsterAbility;
                    _currentWieldable.HolsteringEnded += OnHolsterAbility;
                    // Escape now returns to the main ability; OnHolsterAbility pops this callback
                    // when the wieldable is put away.
                    InputManager.PushEscapeCallback(SetMainAbility);
                }
                else
                {
                    // Choosing the main entry removes the escape callback pushed for an earlier
                    // ability.
                    InputManager.PopEscapeCallback(SetMainAbility);
                }
            }

            // Selecting any entry also tries to close the wheel, subject to the cooldown and to an
            // escape callback being registered.
            TryStopInspection();
        }

        public List<AbilityUsageData> GetAbilities()
        {
            return _abilityUsage;
        }

        public bool TryStartInspection()
        {
            if (Time.time < _nextTimeCanToggle)
                return false;

            // Drop any carriable the character is carrying.
            _wieldableCarriableHandler.DropCarriedObjects(_wieldableCarriableHandler.CarryCount);
            // Equipping nothing keeps every ability holstered while the wheel is open.
            _wieldablesController.ForceEquipWieldable(null, 1);
            
            InspectionActive = true;
            // This object is registered as the unlock owner, and StopInspection removes the same
            // owner.
            CursorLocker.AddCursorUnlocker(this);
            InputManager.PushEscapeCallback(ForceEndInspection);
            InputManager.PushContext(abilitiesContext);
            
            BlurBackgroundUI.EnableBlur();

            return true;
        }

        private void SetMainAbility()
        {
            if (_currentWieldable != null)
            {
                // Unhooked before the forced unequip below, so OnHolsterAbility is not called for
                // this holster.
                _currentWieldable.HolsteringEnded -= OnHolsterAbility;
            }

            _currentWieldable = null;
            _wieldablesController.ForceEquipWieldable(null, 1);
        }

        private void OnHolsterAbility()
        {
            InputManager.PopEscapeCallback(SetMainAbility);
        }

        /// <summary>
        /// Pushed as the escape callback by TryStartInspection; it skips the cooldown and escape
        /// checks in TryStopInspection.
        /// </summary>
        private void ForceEndInspection() => StopInspection();

        public bool TryStopInspection()
        {
            if (Time.time < _nextTimeCanToggle)
                return false;

            // Returns false and changes nothing when the input manager reports no escape
            // callbacks.
            if (!InputManager.HasEscapeCallbacks)
                return false;

            StopInspection();
            return true;
        }

        /// <summary>
        /// Undoes each step of TryStartInspection; the InspectionActive setter restarts the
        /// cooldown and raises InspectionEnded.
        /// </summary>
        private void StopInspection()
        {
            InspectionActive = false;
            CursorLocker.RemoveCursorUnlocker(this);
            InputManager.PopEscapeCallback(ForceEndInspection);
            InputManager.PopContext(abilitiesContext);
            BlurBackgroundUI.DisableBlur();
        }
    }

    /// <summary>
    /// One wheel entry: the ability id it shows and the action run when it is selected.
    /// </summary>
    public class AbilityUsageData
    {
        public AbilityId AbilityId;
        public Action OnUiSelect;
    }

}
