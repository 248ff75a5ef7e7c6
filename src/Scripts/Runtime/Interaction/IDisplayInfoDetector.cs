/*
 * Character module that raises OnStartInspect with DisplayInfoData and raises OnStopInspect
 * without data.
 */
using RenvaVo.SydaRix.Code.Runtime.Character;
using RenvaVo.SydaRix.Code.Runtime.Utilities;
using System;
using _Project.Scripts.Runtime.ParkingSystem;

namespace _Project.Scripts.Runtime.Interaction
{
    public interface IDisplayInfoDetector : ICharacterModule
    {
        event Action<DisplayInfoData> OnStartInspect;
        event Action OnStopInspect;
    }
}
