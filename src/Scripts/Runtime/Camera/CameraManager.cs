/*
 * Pairs placed video cameras with CCTV monitors listed in the Inspector. A monitor counts as free
 * while its GameObject is inactive. AddCamera takes the first free monitor, copies its ID onto the
 * camera and hands it the camera's Unity Camera. RemoveCamera uses that ID to find the monitor
 * again and switch it off.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.LocatorServices;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.Camera
{
    public class CameraManager : MonoBehaviour, ICameraManager, IGameService
    {
        [SerializeField] List<CCTV> _tv = new List<CCTV>();
        private List<VideoCamera> _cameras = new List<VideoCamera>();

        #region Properties

        public int ActiveCameras => _cameras.Count;

        #endregion
        
        public void AddCamera(VideoCamera videoCamera)
        {
            if (_cameras.Contains(videoCamera))
                return;
            
            var cctv = _tv.FirstOrDefault(x => !x.gameObject.activeSelf);

            // With no free monitor the camera is not registered, so a later RemoveCamera for it
            // returns early.
            if (cctv == null)
                return;

            // The ID is set before registering because RemoveCamera finds the monitor through it.
            videoCamera.ID = cctv.ID;

            _cameras.Add(videoCamera);

            cctv.AddCamera(videoCamera.Camera);
        }

        public void RemoveCamera(VideoCamera videoCamera)
        {
            if (!_cameras.Contains(videoCamera))
                return;
            
            _cameras.Remove(videoCamera);
            
            var activeCCTV = _tv.Find(x => x.ID == videoCamera.ID);
            activeCCTV.RemoveCamera();
        }
    }
}
