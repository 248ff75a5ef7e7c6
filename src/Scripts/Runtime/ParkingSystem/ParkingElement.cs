/*
 * Drives one vehicle and its character through a parking visit as a state machine. Each phase
 * calls a Vehicle or Character method with a callback that starts the next phase, so the order is
 * MoveToParking, ParkingEnter, ParkWaiting, WaitCharacter, ParkingExit, MoveToExit, WaitForPaying,
 * MoveToPool and finally Destroy. Update only runs the parked countdown. The owning manager
 * despawns the element once it reaches Destroy. Only the ParkWaiting phase produces save data.
 */
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;
using _Project.Scripts.Runtime.TrafficSystem.CharacterControllers;
using _Project.Scripts.Runtime.World;
using UnityEngine;

namespace _Project.Scripts.Runtime.ParkingSystem
{
  public class ParkingElement
  {
    /// <summary>
    /// Seconds the car stays parked before its character walks back. For a loaded element this is
    /// the remaining time taken from the save.
    /// </summary>
    private readonly float _totalWaitTime;
    private readonly float _totalWaitPayingTime;
    private readonly float _totalMaxWaitPayingTime;

    /// <summary>
    /// Holds Time.time when the walk back starts, then is replaced by the elapsed seconds once the
    /// character reaches the car.
    /// </summary>
    private float _characterWaitingTime;
    private float _remainingWaitTime;

    public ParkingLot Lot { get; private set; }
    public CharacterElement Character { get; private set; }
    public VehicleElement Vehicle { get; private set; }
    public TrafficGlobalPoints GlobalPoints { get; private set; }
    public CharactersGlobalPoints CharactersGlobalPoints { get; private set; }
    public Color VehicleColor { get; private set; }
    public ParkingElementState CurrentState { get; private set; }

    public ParkingElement(ParkingLot lot, CharacterElement character, VehicleElement vehicle,
      TrafficGlobalPoints globalPoints, CharactersGlobalPoints charactersPoints, float waitingTime,
      float waitPayingTime, float maxWaitPayingTime, Color color, Material material,
      ParkingElementState startState = ParkingElementState.MoveToParking)
    {
      Lot = lot;
      Character = character;
      Vehicle = vehicle;
      GlobalPoints = globalPoints;
      CharactersGlobalPoints = charactersPoints;
      VehicleColor = color;

      // The lot is claimed before any movement, so the lot's CanUse turns false at once and no
      // other element can be given the same lot.
      Lot.Occupy(Vehicle);

      Vehicle.Setup(character.Index, lot);
      Character.Setup(Vehicle, Vehicle.AnimationData);

      _totalWaitTime = waitingTime;
      _totalWaitPayingTime = waitPayingTime;
      _totalMaxWaitPayingTime = maxWaitPayingTime;

      // The character stays hidden while it is inside the car. It is shown when the car is parked
      // or when the character returns.
      Character.gameObject.SetActive(false);
      Vehicle.SetMaterial(material);

      if (startState == ParkingElementState.ParkWaiting)
      {
        StartInstantParkWaiting();
      }
      else
      {
        StartMoveToParking();
      }
    }

    /// <summary>
    /// Only ParkWaiting needs per-frame work. Every other phase advances through vehicle and
    /// character callbacks.
    /// </summary>
    public void Update()
    {
      if (CurrentState == ParkingElementState.ParkWaiting)
        UpdateParkWaiting();
      else if (CurrentState == ParkingElementState.WaitForPaying)
        UpdateWaitForPaying();
    }

    /// <summary>
    /// Only a parked, waiting element is saved. Its RemainingWaitParkingTime is later passed back
    /// as the waiting time, so the restored car waits out only the rest.
    /// </summary>
    public bool TryGetSaveData(out ParkingElementsManager.ParkingElementSaveData saveData)
    {
      saveData = default;

      if (CurrentState == ParkingElementState.ParkWaiting)
      {
        saveData = new ParkingElementsManager.ParkingElementSaveData()
        {
          VehicleID = Vehicle.Index,
          CharacterID = Character.Index,
          Position = Vehicle.transform.position,
          Rotation = Vehicle.transform.rotation,
          SocketID = Lot.Index,
          Color = VehicleColor,
          RemainingWaitParkingTime = _remainingWaitTime
        };

        return true;
      }

      return false;
    }

    private void StartMoveToParking()
    {
      CurrentState = ParkingElementState.MoveToParking;
      Vehicle.StartMoveToParking(Lot, GlobalPoints.SpawnPoint, OnMoveToParkingFinish);
    }

    private void OnMoveToParkingFinish()
    {
      StartParkingEnter();
    }

    private void StartParkingEnter()
    {
      CurrentState = ParkingElementState.ParkingEnter;
      Vehicle.StartParkingEnter(OnParkingEnterFinish);
    }

    private void OnParkingEnterFinish()
    {
      StartParkWaiting();
    }

    private void StartParkWaiting()
    {
      CurrentState = ParkingElementState.ParkWaiting;

      Vehicle.DisableCollider();
      Vehicle.StopEngine();

      // The character is placed at the car's door point before it is shown, so it does not appear
      // at a previous position.
      Character.transform.position = Vehicle.InitialCharacterPoint.Position;
      Character.gameObject.SetActive(true);

      Character.ExitVehicle(CharactersGlobalPoints
        .MovingPoints[Random.Range(0, CharactersGlobalPoints.MovingPoints.Count)]);

      _remainingWaitTime = _totalWaitTime;
    }

    /// <summary>
    /// This is the load path. It skips the character's exit walk, so the character stays inactive
    /// until StartWaitCharacter shows it.
    /// </summary>
    private void StartInstantParkWaiting()
    {
      CurrentState = ParkingElementState.ParkWaiting;

      Vehicle.DisableCollider();
      Vehicle.StopEngine();

      _remainingWaitTime = _totalWaitTime;
    }

    private void UpdateParkWaiting()
    {
      // The guard keeps the transition to a single call. For example, with 0.3 s left and a 0.5 s
      // frame the value drops to -0.2 and the character is sent back.
      if (_remainingWaitTime > 0f)
      {
        _remainingWaitTime -= Time.deltaTime;
        if (_remainingWaitTime <= 0f)
          StartWaitCharacter();
      }
    }

    private void StartWaitCharacter()
    {
      CurrentState = ParkingElementState.WaitCharacter;

      Character.gameObject.SetActive(true);
      _characterWaitingTime = Time.time;

      Character.MoveToVehicle(Vehicle.FinalCharacterPoint.PointTransaform, OnWaitCharacterFinish);
    }

    private void OnWaitCharacterFinish()
    {
      _characterWaitingTime = Time.time - _characterWaitingTime;
      Character.gameObject.SetActive(false);
      
      StartParkingExit();
    }

    private void StartParkingExit()
    {
      CurrentState = ParkingElementState.ParkingExit;
      Vehicle.StartParkingExit(OnParkingExitFinish);
    }

    private void OnParkingExitFinish()
    {
      // The lot is freed only after the exit manoeuvre ends, so a new car cannot be assigned while
      // this one is still in the bay.
      Lot.Release();
      StartMoveToExit();
    }

    private void StartMoveToExit()
    {
      CurrentState = ParkingElementState.MoveToExit;
      Vehicle.StartMoveToExit(GlobalPoints.ParkingExitPoint, OnMoveToExitFinish);
    }

    private void OnMoveToExitFinish()
    {
      StartWaitForPaying();
    }

    private void StartWaitForPaying()
    {
      CurrentState = ParkingElementState.WaitForPaying;

      // Billed hours come from the parked time plus the walk-back time. For example, 30 s of
      // waiting plus 5 s of walking converts 35 seconds to hours.
      Vehicle.StartPayingWaiting(TimeExtension.GetHoursBySeconds(_totalWaitTime + _characterWaitingTime), _totalWaitPayingTime, OnPayingFinished);
    }

    private void UpdateWaitForPaying()
    {
    }

    private void OnPayingFinished()
    {
      StartMoveToPool();
    }

    private void StartMoveToPool()
    {
      CurrentState = ParkingElementState.MoveToPool;
      Vehicle.StartMoveToPool(GlobalPoints.ParkingExitPoint, GlobalPoints.DestroyPoint, OnFinishVehicleBehaviour);
    }

    private void OnFinishVehicleBehaviour()
    {
      // Destroy is terminal. The manager collects the element on its next update and despawns both
      // objects.
      CurrentState = ParkingElementState.Destroy;
    }
  }
}
