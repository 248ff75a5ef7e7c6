namespace _Project.Scripts.Runtime.TrafficSystem.CharacterControllers
{
    /// <summary>
    /// The states of a parking customer on foot. NONE is the state machine's starting value and is
    /// never switched to, since SetState ignores a switch to the current state.
    /// </summary>
    public enum ParkingNpcState
    {
        NONE,
        ENTER_CAR,
        EXIT_CAR,
        MOVE_TO_RANOM_POSTION,
        MOVE_TO_VEHICLE,
        MOVE_TO_VENDINGMACHINE,
        WAIT_TO_USE_WENDINGMACHINE,
        USE_VENDINGMACHINE
    }
}
