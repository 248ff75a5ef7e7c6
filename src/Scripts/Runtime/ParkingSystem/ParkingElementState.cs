/*
 * Parking element states; MoveToParking is the zero value and so the default for any field that is
 * never set.
 */
namespace _Project.Scripts.Runtime.ParkingSystem
{
    public enum ParkingElementState
    {
        MoveToParking,
        ParkingEnter,
        ParkWaiting,
        WaitCharacter,
        ParkingExit,
        MoveToExit,
        WaitForPaying,
        MoveToPool,
        Destroy
    }
}
