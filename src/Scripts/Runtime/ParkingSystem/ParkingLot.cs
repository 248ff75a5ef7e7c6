/*
 * One placeable parking space. On placement it reads its parent ParkingLotSocket and registers
 * with the lot manager, and on removal it unregisters. It holds at most one car, set by Occupy and
 * cleared by Release, and reports income from the sibling ObjectIncomeManager.
 */
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using _Project.Scripts.Runtime.TrashSystem;
using Plugins.EditorAttributes;
using UnityEngine;
using _Project.Scripts.Runtime.IncomeSystem;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.Building.Buildables;

namespace _Project.Scripts.Runtime.ParkingSystem
{
  public class ParkingLot : MonoBehaviour, IBuildablePlace, IBuildableRemove
  {
    [SerializeField] private Transform _lotParkPositions;

    private SocketsStructure _socketsStructure;
    private TrashZone _trashZone;
    private ObjectIncomeManager _objectIncome;
    private VehicleElement _parkedVehicle;
    private ParkingLotSocket _parkingLotSocket;

    public Transform GetParkPosition() => _lotParkPositions;
    public SplinePoint GetEntryPoint() => _parkingLotSocket.EntryPoint;
    public SplinePoint GetExitPoint() => _parkingLotSocket.ExitPoint;

    /// <summary>
    /// Valid only after OnPlace has found the socket.
    /// </summary>
    public int Index => _parkingLotSocket.Index;

    public bool IsClean => !_trashZone.ExistTrash;

    public bool IsVehicleOnPlace { get; private set; }

    public VehicleElement ParkedVehicle => _parkedVehicle;

    /// <summary>
    /// False while a car is assigned, and also before OnPlace sets the socket.
    /// </summary>
    public bool CanUse => !_parkedVehicle && _parkingLotSocket;

    private void Awake()
    {
      _socketsStructure = GetComponent<SocketsStructure>();
      _trashZone = GetComponentInChildren<TrashZone>();
      _objectIncome = GetComponent<ObjectIncomeManager>();

      _trashZone.OnUpdateTrashCount += OnUpdateLotStatus;
    }

    public float GetCostPerHour()
    {
      return _objectIncome.CurrentIncomeAmount;
    }

    public float GetBaseCostPerHour()
    {
      return _objectIncome.BaseIncomeAmount;
    }

    /// <summary>
    /// Asking for the spline marks the car as on the lot. Release clears that mark again.
    /// </summary>
    public Spline GetParkingSpline()
    {
      IsVehicleOnPlace = true;
      return _parkingLotSocket.ParkingSpline;
    }

    [Button]
    public void ShowInfo()
    {
      Debug.Log("============");
      Debug.Log("CanUse: " + CanUse);
      Debug.Log("IsClean: " + IsClean);
      Debug.Log("PlaceIncome: " + _objectIncome.CurrentIncomeAmount);
      Debug.Log("============");
    }

    private void Start()
    {
      OnUpdateLotStatus();
    }

    private void OnUpdateLotStatus()
    {
    }

    public void Occupy(VehicleElement vehicle)
    {
      _parkedVehicle = vehicle;
    }

    public void Release()
    {
      _parkedVehicle = null;
      IsVehicleOnPlace = false;
    }

    public void OnPlace()
    {
      // The socket must sit on the direct parent transform.
      _parkingLotSocket = transform.parent.GetComponent<ParkingLotSocket>();
      ServiceLocator.Get<IParkingLotManager>().AddParkingLot(this);
    }

    public void OnRemove()
    {
      ServiceLocator.Get<IParkingLotManager>().RemoveParkingLot(this);
    }
  }
}
