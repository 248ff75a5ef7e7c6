/*
 * Character behaviour that owns one spray can wieldable instance, created from the prefab on
 * enable. Equip force-equips that instance and configures it for the given buildable.
 */
using System;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Weldable.Abilities;
using RenvaVo;
using RenvaVo.InputSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.Weldable
{
    public class SprayCanWieldableManager : CharacterBehaviour, ISprayCanWieldableManager
    {
        [SerializeField] private SprayCanWeldable _sprayCanWeldable;

        private IWieldablesController _wieldablesController;
        private SprayCanWeldable _sprayCan;
        protected override void OnBehaviourEnabled()
        {
            Character.GetModule(out _wieldablesController);
            // The cast assumes the controller returns an instance of the SprayCanWeldable prefab's
            // type.
            _sprayCan = (SprayCanWeldable)_wieldablesController.AddWieldable(_sprayCanWeldable, true, true);
        }

        public void Equip(BuildableDefinition buildable, Action onBuild, Func<bool> canContinuePlaceStructure)
        {
            // The forced equip comes first, then Setup registers the buildable and callbacks with
            // the building controller.
            _wieldablesController.ForceEquipWieldable(_sprayCan, 1f);
            _sprayCan.Setup(buildable, onBuild, canContinuePlaceStructure);
        }
    }
}
