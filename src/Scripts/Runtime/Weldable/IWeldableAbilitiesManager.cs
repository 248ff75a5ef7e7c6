/*
 * Character module for the ability wheel: abilities go in as a wieldable prefab paired with an id
 * and come out as usage data, while opening and closing go through Try methods returning a bool.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.GUi.AbilitiesSelector;
using RenvaVo.SydaRix.Code.Runtime.Character;
using RenvaVo.SydaRix.Code.Runtime.Wieldables._Wieldables._Base;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.Weldable
{
    /// <summary>
    /// The abilities shown in the wheel, and the wheel's inspection state.
    /// </summary>
    public interface IWeldableAbilitiesManager : ICharacterModule
    {
        bool InspectionActive { get; }
        event UnityAction InspectionStarted;
        event UnityAction InspectionEnded;
        void AddAbility(Wieldable wieldablePrefab, AbilityId abilityId);
        List<AbilityUsageData> GetAbilities();
        bool TryStartInspection();
        bool TryStopInspection();
    }
}
