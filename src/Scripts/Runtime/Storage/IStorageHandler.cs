/*
 * Storage view module of the character; its start and end callbacks are settable properties, so
 * any holder can replace them.
 */
using System;
using RenvaVo.SydaRix.Code.Runtime.Character;

namespace _Project.Scripts.Runtime.Storage
{
    public interface IStorageHandler : ICharacterModule
    {
        Action OnInspectionStarted { get; set; }
        Action OnInspectionEnded { get; set; }
        bool StorageActive { get; }
        void Inspect();
        void StopInspection();
    }
}
