/*
 * Game service that adds and removes VideoCamera instances and exposes an ActiveCameras count.
 */
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.Camera
{
    public interface ICameraManager : IGameService
    {
        int ActiveCameras { get; }
        void AddCamera(VideoCamera videoCamera);
        void RemoveCamera(VideoCamera videoCamera);
    }
}
