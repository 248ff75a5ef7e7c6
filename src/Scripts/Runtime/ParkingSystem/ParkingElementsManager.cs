/*
 * Spawns parking visits at a rate set by reputation, ticks them every frame and despawns those
 * that reach Destroy. Awake resolves the reputation and lot services, and LoadMembers stores saved
 * elements. Start waits one second, rebuilds the saved cars as already parked, then runs OnUpdate
 * once per frame in an endless coroutine. Saving writes only the elements that are currently
 * parked and waiting.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ReputationSystem;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;
using _Project.Scripts.Runtime.TrafficSystem.CharacterControllers;
using _Project.Scripts.Runtime.TrafficSystem.Vehicles;
using _Project.Scripts.Runtime.World;
using RenvaVo;
using RenvaVo.OdinSerializer.Utilities;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.ParkingSystem
{
  public class ParkingElementsManager : MonoBehaviour, IParkingElementsManager, IGameService, ISaveableComponent
  {
    [SerializeField] private VehiclesApparitionRate _vehiclesApparitionRate;
    [SerializeField] private VehiclesWaitingRate _vehiclesWaitingRate;
    [SerializeField] private TrafficGlobalPoints _globalPoints;
    [SerializeField] private CharactersGlobalPoints _charactersPoints;
    [SerializeField] private float _waitPayingTime = 2f;
    [SerializeField] private float _maxWaitPayingTime = 20f;
    [SerializeField] private float _distanceSpawnOffset = 10f;

    [SerializeField] private VehicleFabric _vehiclesFabric;
    [SerializeField] private CharactersFabric _charactersFabric;
    [SerializeField] private VehicleColorPalette _colorPalette;

    private IParkingLotManager _lotManager;
    private IReputationManager _reputationManager;

    /// <summary>
    /// Every live element is kept here. Only this list is ticked, queried and saved.
    /// </summary>
    private readonly List<ParkingElement> _parkingElements = new List<ParkingElement>();
    /// <summary>
    /// A reused buffer that lets finished elements be removed after the loop over _parkingElements,
    /// not during it.
    /// </summary>
    private readonly List<ParkingElement> _destroyable = new List<ParkingElement>();

    private Coroutine _checkRoutine;
    private float _nextCheckTime;
    /// <summary>
    /// Holds the next spawn back until the previous car has moved _distanceSpawnOffset away from
    /// the spawn point.
    /// </summary>
    private Transform _lastSpawnedVehicleTransform;

    /// <summary>
    /// Filled by LoadMembers and consumed once in Start.
    /// </summary>
    private ParkingElementSaveData[] _parkingElementsSaveData;

    [System.Serializable]
    public struct ParkingElementSaveData
    {
      public int VehicleID;
      public int CharacterID;
      public Vector3 Position;
      public Quaternion Rotation;
      public int SocketID;
      public Color Color;
      public float RemainingWaitParkingTime;
    }

    private void Awake()
    {
      _colorPalette.CreateMaterialsInstance();

      _reputationManager = ServiceLocator.Get<IReputationManager>();
      _lotManager = ServiceLocator.Get<IParkingLotManager>();
    }

    private IEnumerator Start()
    {
      yield return new WaitForSeconds(1f);

      // Saved cars are rebuilt only after the one-second wait. TryGetParkingLotById finds only
      // lots already registered and free, and any saved entry without a match is dropped.
      if (_parkingElementsSaveData is { Length: > 0 })
        _parkingElementsSaveData.ForEach(CreateLoadElement);

      yield return null;

      while (true)
      {
        OnUpdate();

        yield return null;
      }
    }

    private void OnUpdate()
    {
      // Elements are ticked first so that any that reach Destroy this frame are collected in the
      // same update.
      _parkingElements.ForEach(x => x.Update());
      if (_parkingElements.Any(x => x.CurrentState == ParkingElementState.Destroy))
      {
        foreach (var parking in _parkingElements)
        {
          if (parking.CurrentState != ParkingElementState.Destroy)
            continue;

          // Elements are gathered here because DestroyElement removes them from _parkingElements,
          // which would break the foreach if done directly.
          _destroyable.Add(parking);
        }

        _destroyable.ForEach(DestroyElement);
        _destroyable.Clear();
      }

      // _nextCheckTime starts at 0, so the first check runs on the first update. After each check,
      // including one that spawns nothing, the next delay is worked out from the current
      // reputation.
      if (_nextCheckTime < Time.time)
      {
        CheckElement();
        _nextCheckTime = Time.time + GetVehiclesDelay();
      }
    }

    private void CheckElement()
    {
      if (!_lotManager.ExistsAvailableLot())
        return;

      // A null or destroyed last vehicle fails this test, so the distance check is skipped.
      if (_lastSpawnedVehicleTransform &&
          Vector3.Distance(_globalPoints.SpawnPoint.transform.position, _lastSpawnedVehicleTransform.position) <
          _distanceSpawnOffset)
        return;

      CreateElement();
    }

    /// <summary>
    /// Returns seconds between checks. With the default settings, reputation 500 × 0.02 gives 10
    /// cars per minute, clamped to 1..20, so the delay is 60 / 10 = 6 s. Reputation 0 clamps to 1
    /// car per minute, a 60 s delay.
    /// </summary>
    private float GetVehiclesDelay()
    {
      float reputationAmount = _reputationManager.GetCurrentReputationAmount();

      float multiply = reputationAmount * _vehiclesApparitionRate.ReputationCoefficient;
      float currentVehiclesRate = Mathf.Clamp(multiply, _vehiclesApparitionRate.MinimumRate,
        _vehiclesApparitionRate.MaximumRate);

      return 60f / currentVehiclesRate;
    }

    /// <summary>
    /// The clamp keeps the upper bound at or above MinimumWaiting. With the defaults, reputation
    /// 500 × 0.02 gives a maximum of 10 game hours, and a random value between 1 and 10 hours is
    /// converted to seconds.
    /// </summary>
    private float GetVehicleWaitingTime()
    {
      float reputationAmount = _reputationManager.GetCurrentReputationAmount();

      float multiply = reputationAmount * _vehiclesWaitingRate.ReputationCoefficient;
      float maxWaitingHours = Mathf.Clamp(multiply, _vehiclesWaitingRate.MinimumWaiting,
        _vehiclesWaitingRate.MaximumWaiting);

      var waitingHours = UnityEngine.Random.Range(_vehiclesWaitingRate.MinimumWaiting, maxWaitingHours);

      print($"realtime seconds - {TimeExtension.GetSecondsByHours(waitingHours)}/ in game hours - {waitingHours} / max can wait{maxWaitingHours}");

      return TimeExtension.GetSecondsByHours(waitingHours);
    }

    private void CreateElement()
    {
      // Not null here because CheckElement already confirmed a free lot.
      ParkingLot randomAvailableLot = _lotManager.GetRandomAvailableLot();

      VehicleElement vehicle = _vehiclesFabric.SpawnRandomVehicle();
      // The car is spawned one unit above the spawn point and facing its direction.
      vehicle.transform.position = _globalPoints.SpawnPoint.transform.position + Vector3.up;
      vehicle.transform.rotation = _globalPoints.SpawnPoint.transform.rotation;

      CharacterElement character = _charactersFabric.SpawnRandomCharacter();
      Color color = _colorPalette.GetRandom();
      Material material = _colorPalette.GetMaterialInstance(color);

      ParkingElement parking = new ParkingElement(randomAvailableLot, character, vehicle, _globalPoints,
        _charactersPoints, GetVehicleWaitingTime(), _waitPayingTime, _maxWaitPayingTime, color, material);

      _parkingElements.Add(parking);
      _lastSpawnedVehicleTransform = vehicle.transform;
    }

    private void DestroyElement(ParkingElement parking)
    {
      _charactersFabric.DestroyCharacter(parking.Character);
      _vehiclesFabric.DestroyVehicle(parking.Vehicle);

      _parkingElements.Remove(parking);
    }

    /// <summary>
    /// True while any car has left its lot but has not yet paid.
    /// </summary>
    public bool AnyVehicleExitFromParking()
    {
      return _parkingElements.Any(x => x.CurrentState is ParkingElementState.WaitForPaying or ParkingElementState.MoveToExit);
    }

    public void DestroyVehicle(VehicleElement vehicle)
    {
      // An unknown vehicle is ignored. A known one runs OnRayGunDestroy on both the character and
      // the vehicle before they are returned to the fabrics.
      ParkingElement element = _parkingElements.FirstOrDefault(x => x.Vehicle == vehicle);
      if (element == null)
        return;

      element.Character.OnRayGunDestroy();
      element.Vehicle.OnRayGunDestroy();
      DestroyElement(element);
    }

    #region SaveLoad

    /// <summary>
    /// Rebuilds a saved car directly in ParkWaiting. The lot must exist and still be free,
    /// otherwise nothing is spawned, and the saved remaining time becomes the waiting time.
    /// </summary>
    void CreateLoadElement(ParkingElementSaveData saveData)
    {
      if (!_lotManager.TryGetParkingLotById(saveData.SocketID, out ParkingLot parkingLot))
        return;

      VehicleElement vehicle = _vehiclesFabric.SpawnVehicleByIndex(saveData.VehicleID);
      vehicle.transform.position = saveData.Position;
      vehicle.transform.rotation = saveData.Rotation;

      CharacterElement character = _charactersFabric.SpawnCharacterByIndex(saveData.CharacterID);

      Color color = saveData.Color;
      Material material = _colorPalette.GetMaterialInstance(color);

      ParkingElement parking = new ParkingElement(parkingLot, character, vehicle, _globalPoints, _charactersPoints,
        saveData.RemainingWaitParkingTime, _waitPayingTime, _maxWaitPayingTime, color, material,
        ParkingElementState.ParkWaiting);

      _parkingElements.Add(parking);
    }

    /// <summary>
    /// Collects save data only from elements whose TryGetSaveData accepts them, which means those
    /// that are parked and waiting.
    /// </summary>
    ParkingElementSaveData[] BuildSaveData()
    {
      List<ParkingElementSaveData> list = new();
      foreach (var element in _parkingElements)
      {
        if (!element.TryGetSaveData(out var saveData))
          continue;

        list.Add(saveData);
      }

      return list.ToArray();
    }

    public void LoadMembers(object[] members)
    {
      if (members is null)
        return;

      if (!members.Any())
        return;

      // Slot 0 must hold a ParkingElementSaveData array, the shape SaveMembers writes. A null
      // array is skipped by Start's length check.
      _parkingElementsSaveData = (ParkingElementSaveData[])members[0];
    }

    public object[] SaveMembers()
    {
      // Returns a single-slot array so that LoadMembers can read it back at index 0.
      return new object[]
      {
        BuildSaveData()
      };
    }

    #endregion
  }
}
