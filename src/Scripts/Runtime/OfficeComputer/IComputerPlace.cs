/*
 * Position and rotation of a computer place, both given as Vector3.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.OfficeComputer
{
  public interface IComputerPlace
  {
    Vector3 Position { get; }
    Vector3 Rotation { get; }
  }
}
