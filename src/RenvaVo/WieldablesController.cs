/*
 * Keeps a list of added wieldables and switches the one shown in the character's hands. A timed
 * switch runs as a coroutine that puts the active wieldable away, waits, hides it, shows the next
 * one, waits a frame, calls OnEquip and waits again. A forced switch runs the same steps at once.
 * StartHolster, EndHolster, StartEquip and EndEquip are the shared steps. IsEquipping blocks a
 * second timed switch until the first one ends or is stopped.
 */
using System.Collections;
using System.Collections.Generic;
using RenvaVo.WieldableSystem;
using UnityEngine;
using UnityEngine.Events;

namespace RenvaVo
{
    /// <summary>
    /// The character's hands. A switch puts the held wieldable away (OnHolster, then the holster time divided by
    /// the holster speed, then it is hidden and OnHolsteringEnded), then shows the next one, calls its OnEquip a
    /// frame later (after its Start) and waits the equip time.
    /// </summary>
    public sealed class WieldablesController : MonoBehaviour, IWieldablesController
    {
        [SerializeField, Tooltip("The parent of the spawned wieldables; this object when empty.")]
        private Transform _wieldablesRoot;

        [SerializeField, Range(0f, 5f)]
        private float _equipDuration = 0.5f;

        [SerializeField, Range(0f, 5f)]
        private float _holsterDuration = 0.5f;

        private readonly List<IWieldable> _wieldables = new List<IWieldable>();
        private IWieldable _activeWieldable;
        /// <summary>
        /// Whether OnEquip has been called for the active wieldable since it was shown; OnHolster
        /// is called only after a matching OnEquip.
        /// </summary>
        private bool _activeEquipped;
        /// <summary>
        /// Set only between StartHolster and EndHolster, so StopSwitch can hide a wieldable caught
        /// halfway through being put away.
        /// </summary>
        private IWieldable _holsteringWieldable;
        private Coroutine _switchRoutine;

        public IWieldable ActiveWieldable => _activeWieldable;

        public bool IsEquipping { get; private set; }

        public event UnityAction<IWieldable> WieldableEquipStarted;

        public IWieldable AddWieldable(IWieldable wieldable, bool spawn = true, bool disable = true)
        {
            if (wieldable == null)
            {
                return null;
            }

            IWieldable instance = wieldable;
            if (spawn)
            {
                Transform root = _wieldablesRoot != null ? _wieldablesRoot : transform;
                GameObject spawned = Instantiate(wieldable.gameObject, root);
                // The component is looked up by the prefab's runtime type. The returned instance,
                // not the prefab, must be passed to the equip methods, because only the instance
                // is in the list.
                instance = (IWieldable)spawned.GetComponent(wieldable.GetType());
            }

            // The active wieldable is never hidden here, so adding the one in hand again leaves it
            // shown.
            if (disable && !ReferenceEquals(instance, _activeWieldable))
            {
                instance.gameObject.SetActive(false);
            }

            if (!_wieldables.Contains(instance))
            {
                _wieldables.Add(instance);
            }

            return instance;
        }

        public bool TryEquipWieldable(IWieldable wieldable, float holsterSpeed = 1f, UnityAction equipCallback = null)
        {
            // A null wieldable is accepted and means empty hands; equipping the one already
            // active, or one not added, is refused.
            if (IsEquipping || ReferenceEquals(wieldable, _activeWieldable) || !CanEquip(wieldable))
            {
                return false;
            }

            IsEquipping = true;
            _switchRoutine = StartCoroutine(C_Switch(wieldable, holsterSpeed, equipCallback));
            return true;
        }

        public void ForceEquipWieldable(IWieldable wieldable, float holsterSpeed, UnityAction equipCallback = null)
        {
            if (!CanEquip(wieldable))
            {
                return;
            }

            // Unlike TryEquipWieldable this ignores IsEquipping: a running switch is cut off, and
            // its own equipCallback is not called.
            bool interrupted = StopSwitch();
            if (!ReferenceEquals(wieldable, _activeWieldable))
            {
                if (_activeWieldable != null)
                {
                    StartHolster(holsterSpeed);
                    EndHolster();
                }

                StartEquip(wieldable);
                if (wieldable != null)
                {
                    EndEquip();
                }
            }
            else if (_activeWieldable != null)
            {
                // The same wieldable is already in hand: EndEquip calls OnEquip only if a stopped
                // switch had shown it without equipping it.
                EndEquip();
            }
            else if (interrupted)
            {
                // A switch stopped during its holster wait leaves empty hands without raising
                // WieldableEquipStarted, so listeners are told here with null.
                WieldableEquipStarted?.Invoke(null);
            }

            equipCallback?.Invoke();
        }

        private bool CanEquip(IWieldable wieldable)
        {
            return wieldable == null || _wieldables.Contains(wieldable);
        }

        private IEnumerator C_Switch(IWieldable wieldable, float holsterSpeed, UnityAction equipCallback)
        {
            if (_activeWieldable != null)
            {
                StartHolster(holsterSpeed);
                // A higher speed shortens the wait: 0.5 s at speed 2 gives 0.25 s. A speed of 0 or
                // less counts as 0.01, so 0.5 s becomes 50 s.
                yield return new WaitForSeconds(_holsterDuration / Mathf.Max(holsterSpeed, 0.01f));
                EndHolster();
            }

            StartEquip(wieldable);
            // Empty hands skip the frame wait and the equip wait, so a switch to null ends as soon
            // as the holster wait does.
            if (wieldable != null)
            {
                // One frame passes so the newly activated wieldable runs Start before OnEquip.
                yield return null;
                EndEquip();
                yield return new WaitForSeconds(_equipDuration);
            }

            // The flags are cleared before the callback, so the callback can start another switch.
            _switchRoutine = null;
            IsEquipping = false;
            equipCallback?.Invoke();
        }

        /// <summary>
        /// Stops a running switch: a wieldable half put away is hidden. Returns whether a switch was running.
        /// </summary>
        private bool StopSwitch()
        {
            if (!IsEquipping)
            {
                return false;
            }

            if (_switchRoutine != null)
            {
                StopCoroutine(_switchRoutine);
                _switchRoutine = null;
            }

            IsEquipping = false;
            if (_holsteringWieldable != null)
            {
                EndHolster();
            }

            return true;
        }

        private void StartHolster(float holsterSpeed)
        {
            _holsteringWieldable = _activeWieldable;
            // A wieldable shown but never equipped, such as one whose switch was cut off before
            // OnEquip, is put away without OnHolster.
            if (_activeEquipped)
            {
                _activeEquipped = false;
                _holsteringWieldable.OnHolster(holsterSpeed);
            }
        }

        private void EndHolster()
        {
            IWieldable wieldable = _holsteringWieldable;
            // The fields are cleared before the object is hidden and OnHolsteringEnded runs, so
            // the controller is already empty while that code runs.
            _holsteringWieldable = null;
            _activeWieldable = null;
            wieldable.gameObject.SetActive(false);
            wieldable.OnHolsteringEnded();
        }

        private void StartEquip(IWieldable wieldable)
        {
            _activeWieldable = wieldable;
            _activeEquipped = false;
            if (wieldable != null)
            {
                wieldable.gameObject.SetActive(true);
            }

            WieldableEquipStarted?.Invoke(wieldable);
        }

        private void EndEquip()
        {
            // Guards against a second OnEquip for the same showing.
            if (!_activeEquipped)
            {
                _activeEquipped = true;
                _activeWieldable.OnEquip();
            }
        }
    }
}
