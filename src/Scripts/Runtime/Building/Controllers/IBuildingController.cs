using System;
using _Project.Scripts.Runtime.Building.Buildables;
using RenvaVo.SydaRix.Code.Runtime.Character;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.Building.Controllers
{
    /// <summary>
    /// The character's building mode: which piece is being placed, and when building starts and
    /// stops.
    /// </summary>
    public interface IBuildingController : ICharacterModule
    {
        bool IsBuildingActive { get; }
        event UnityAction BuildingStarted;
        event UnityAction BuildingStopped;
        event UnityAction BuildingForceStopped;
        /// <summary>
        /// A null buildable ends building. onPlaced is called for each piece placed, and
        /// canContinue is asked whether placing may go on; either may be null.
        /// </summary>
        void SetBuildable(BuildableDefinition buildable, Action onPlaced, Func<bool> canContinue);
    }
}
