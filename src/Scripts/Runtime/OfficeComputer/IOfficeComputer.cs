/*
 * Character module that starts and stops inspection of an IComputerPlace, and exposes its active
 * state, last position and rotation, and settable start and end callbacks.
 */
using RenvaVo.SydaRix.Code.Runtime.Character;
using System;
using UnityEngine;

namespace _Project.Scripts.Runtime.OfficeComputer
{
  public interface IOfficeComputer : ICharacterModule
  {
    bool ComputerActive { get; }
    Vector3 LastPosition { get; }
    Quaternion LastRotation { get; }

    Action OnInspectionStarted { get; set; }
    Action OnInspectionEnded { get; set; }
    void Inspect(IComputerPlace computerPlace);
    void StopInspection();
  }
}
