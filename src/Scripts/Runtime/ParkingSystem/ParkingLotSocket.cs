/*
 * Scene data for one lot slot: its save index, its entry and exit spline points and its parking
 * spline, which ParkingLot reads after placement. In the editor it draws arrows from the entry to
 * the slot and from the slot to the exit.
 */
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using _Project.Scripts.Utils;
using UnityEngine;

namespace _Project.Scripts.Runtime.ParkingSystem
{
  public class ParkingLotSocket : MonoBehaviour
  {
    [SerializeField] private int _index;
    [SerializeField] private SplinePoint _entryPoint;
    [SerializeField] private SplinePoint _exitPoint;
    [SerializeField] private Spline _parkingSpline;

    public int Index => _index;
    public Spline ParkingSpline => _parkingSpline;
    public SplinePoint EntryPoint => _entryPoint;
    public SplinePoint ExitPoint => _exitPoint;

    private void OnDrawGizmos()
    {
      if (_entryPoint)
        GizmosUtility.DrawLineWithArrows(_entryPoint.Position, transform.position, 0.25f, 1f);

      // The exit arrow is skipped when the exit and entry are the same point, so the shared path
      // is not drawn twice.
      if (_exitPoint && _exitPoint != _entryPoint)
        GizmosUtility.DrawLineWithArrows(transform.position, _exitPoint.Position, 0.25f, 1f);
    }
  }
}
