/*
 * Service contract exposing the parking point pair for the furthest purchased area.
 */
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.ParkingSystem
{
    public interface IParkingOpenPoints : IGameService
    {
        ParkingPoint GetLastParkingPoints();
    }
}
