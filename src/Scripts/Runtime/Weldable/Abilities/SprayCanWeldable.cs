/*
 * Wieldable that drives repeated structure placement through the character's building controller.
 * Setup stores the buildable and callbacks, subscribes to force-stop, and registers
 * StartWaitForBuild as the placement callback. Each placement plays the particles and use effects,
 * invokes onBuild, waits _buildDelay, and then either registers the same buildable again or equips
 * nothing when canContinuePlaceStructure returns false. Holstering or a forced stop clears the
 * buildable on the controller.
 */
using System;
using System.Collections;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Building.Controllers;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Wieldables._Wieldables._Base;
using RenvaVo.WieldableSystem;
using RenvaVo.WieldableSystem.Effects;
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.Weldable.Abilities
{
    public class SprayCanWeldable : Wieldable, IWeldableAutoClose
    {
        [SerializeField] private float _buildDelay = 0.5f;
        [SerializeField] private ParticleSystem _particle;
        
        /// <summary>
        /// The default effect collection fires the animator trigger named Use; WaitBuild plays it
        /// once per placement.
        /// </summary>
        [SerializeField]
        private DynamicEffectCollection _useEffects = new DynamicEffectCollection(
            null,
            new IWieldableEffect[]
            {
                new AnimationWieldableEffect(new AnimatorParameterTrigger[]
                {
                    new AnimatorParameterTrigger(AnimatorControllerParameterType.Trigger, "Use", 1f)
                })
            }
        );

        private IBuildingController _buildingController;
        private Coroutine _buildCoroutine;

        private BuildableDefinition _buildableDefinition;
        private Func<bool> _canContinuePlaceStructure;
        private Action _onBuild;

        public UnityAction OnAutoClose { get; set; }
        public void Setup(BuildableDefinition buildable, Action onBuild, Func<bool> canContinuePlaceStructure)
        {
            _onBuild = onBuild;
            _canContinuePlaceStructure = canContinuePlaceStructure;
            _buildableDefinition = buildable;
            // The building controller is resolved here, so OnHolster and ForceEndBuilding rely on
            // Setup having run. Each Setup call adds the ForceEndBuilding handler, and OnHolster
            // removes it.
            Character.GetModule(out _buildingController);
            _buildingController.BuildingForceStopped += ForceEndBuilding;
            _buildingController.SetBuildable(buildable, StartWaitForBuild, null);
        }

        private IEnumerator WaitBuild()
        {
            _particle.Play();
            _useEffects.PlayEffects(this, 1f);
            _onBuild?.Invoke();
            yield return new WaitForSeconds(_buildDelay);
            // `is false` matches only an actual false result. A null delegate gives null and falls
            // through, so the same buildable is registered again.
            if (_canContinuePlaceStructure?.Invoke() is false)
            {
                // Asks the wieldables controller to put nothing in hand, ending the placement
                // loop.
                Character.GetModule<IWieldablesController>().TryEquipWieldable(null, 1f, null);
                yield break;
            }
            // Registering the same buildable and callback again sets up the next placement cycle.
            _buildingController.SetBuildable(_buildableDefinition, StartWaitForBuild, null);
        }

        private void StartWaitForBuild()
        {
            // Placements reported while this wieldable is not visible start no coroutine.
            if (!IsVisible) 
                return;
            _buildCoroutine = StartCoroutine(WaitBuild());
        }

        public override void OnHolster(float holsterSpeed)
        {
            base.OnHolster(holsterSpeed);
            _buildingController.BuildingForceStopped -= ForceEndBuilding;
            // Holds the coroutine from the last placement, and stays null until a placement has
            // happened.
            if (_buildCoroutine != null)
            {
                StopCoroutine(_buildCoroutine);
            }
            _buildingController.SetBuildable(null, null, null);
        }

        public void ForceEndBuilding()
        {
            if (!IsVisible)
                return;
            // Cancels any pending WaitBuild so it cannot register the buildable again after the
            // forced end.
            StopAllCoroutines();
            Character.GetModule<IWieldablesController>().ForceEquipWieldable(null, 1f, null);
            _buildingController.SetBuildable(null, null, null);
        }
    }
}
