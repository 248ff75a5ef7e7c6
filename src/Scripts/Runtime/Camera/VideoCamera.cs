/*
 * Registers itself with the camera manager from the service locator when placed as a buildable,
 * and unregisters when removed.
 */
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.Camera
{
    public class VideoCamera : MonoBehaviour, IBuildablePlace,IBuildableRemove
    {
        #region Properties

        [SerializeField] UnityEngine.Camera _camera;

        public UnityEngine.Camera Camera => _camera;
        /// <summary>
        /// Set by CameraManager to the ID of the monitor that shows this camera.
        /// </summary>
        public int ID { get; set; }

        #endregion
        
        public void OnPlace()
        {
            ServiceLocator.Get<ICameraManager>().AddCamera(this);
        }

        public void OnRemove()
        {
            ServiceLocator.Get<ICameraManager>().RemoveCamera(this);
        }
    }
}
