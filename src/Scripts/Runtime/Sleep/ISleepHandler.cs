/*
 * Character module that starts sleep with or without an ISleepingPlace, and exposes whether sleep
 * is active and the last sleep position and rotation.
 */
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Character;
using UnityEngine;

namespace _Project.Scripts.Runtime.Sleep
{
    public interface ISleepHandler : ICharacterModule
    {
        bool SleepActive { get; }
        Vector3 LastSleepPosition { get; }
        Quaternion LastSleepRotation { get; }
        void Sleep(ISleepingPlace sleepingPlace);
        void Sleep();
    }
}
