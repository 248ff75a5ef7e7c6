/*
 * Serializable pairing of an AbilityId with a Wieldable prefab, so both are set together in
 * serialized data.
 */
using _Project.Scripts.Runtime.GUi.AbilitiesSelector;
using RenvaVo.SydaRix.Code.Runtime.Wieldables._Wieldables._Base;
using UnityEngine;

namespace _Project.Scripts.Runtime
{
    [System.Serializable]
    public struct AbilityIDLink
    {
        public AbilityId Id;
        public Wieldable Prefab;
    }
}
