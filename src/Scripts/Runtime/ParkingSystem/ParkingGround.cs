/*
 * Turns building on the sibling socket structure on or off depending on whether the child trash
 * zone holds any trash. It re-checks on every trash count change and once in Start.
 */
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.TrashSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.ParkingSystem
{
  public class ParkingGround : MonoBehaviour
  {
    public bool CanBuild => !_trashZone.ExistTrash;

    private SocketsStructure _socketsStructure;
    private TrashZone _trashZone;

    private void Awake()
    {
      _socketsStructure = GetComponent<SocketsStructure>();
      _trashZone = GetComponentInChildren<TrashZone>();

      _trashZone.OnUpdateTrashCount += OnUpdateBuildableStatus;
    }

    private void Start()
    {
      // Applies the current state once, so the socket structure matches the trash zone before any
      // count change arrives.
      OnUpdateBuildableStatus();
    }

    private void OnUpdateBuildableStatus()
    {
      if (CanBuild)
        _socketsStructure.EnableBuild();
      else
        _socketsStructure.DisableBuild();
    }
  }
}
