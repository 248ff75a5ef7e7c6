/*
 * Keeps a list of placed lots with no duplicates and answers queries over it. A lot counts as
 * available when its CanUse is true, meaning it has no car and its socket is set.
 */
using System.Collections.Generic;
using System.Linq;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.ParkingSystem
{
  public class ParkingLotManager : MonoBehaviour, IParkingLotManager, IGameService
  {
    private List<ParkingLot> _activeParkingLots = new List<ParkingLot>();
    private List<ParkingLot> _canUse = new List<ParkingLot>();

    public void AddParkingLot(ParkingLot parkingLot)
    {
      if (_activeParkingLots.Contains(parkingLot))
        return;

      _activeParkingLots.Add(parkingLot);
    }

    public void RemoveParkingLot(ParkingLot parkingLot)
    {
      if (!_activeParkingLots.Contains(parkingLot))
        return;

      _activeParkingLots.Remove(parkingLot);
    }

    public bool ExistsAvailableLot() => _activeParkingLots.Any(x => x.CanUse);

    public bool ExistsOccupiedLot() => _activeParkingLots.Any(x => !x.CanUse);

    /// <summary>
    /// First throws when no lot is free, so callers should check ExistsAvailableLot first.
    /// </summary>
    public ParkingLot GetAvailableLot() => _activeParkingLots.First(x => x.CanUse);

    public ParkingLot GetOccupiedLot()
    {
      if (!_activeParkingLots.Any())
        return null;

      // Picks at random among lots that hold a car. Returns null when there are none.
      var lots = _activeParkingLots.FindAll(x => x.ParkedVehicle != null);

      if (!lots.Any())
        return null;

      return lots[UnityEngine.Random.Range(0, lots.Count)];
    }

    public ParkingLot GetRandomAvailableLot()
    {
      // The buffer is reused and rebuilt on every call, so its contents are valid only until the
      // next call.
      _canUse.Clear();

      _canUse.AddRange(_activeParkingLots.Where(x => x.CanUse));

      if (!_canUse.Any())
        return null;

      return _canUse[Random.Range(0, _canUse.Count)];
    }

    public bool TryGetParkingLotById(int lotID, out ParkingLot parkingLot)
    {
      // Also requires CanUse, so a matching index on a lot that is already taken returns false.
      parkingLot = _activeParkingLots.FirstOrDefault(x => x.CanUse && x.Index == lotID);

      return parkingLot != null;
    }
  }
}
