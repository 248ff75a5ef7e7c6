using System;
using _Project.Scripts.Runtime.Building.Buildables;
using RenvaVo.SydaRix.Code.Runtime.Character;

namespace _Project.Scripts.Runtime.Weldable
{
    /// <summary>
    /// Equips the spray can and hands it the buildable to place.
    /// </summary>
    public interface ISprayCanWieldableManager : ICharacterModule
    {
        void Equip(BuildableDefinition buildable, Action onBuild, Func<bool> canContinuePlaceStructure);
    }
}
