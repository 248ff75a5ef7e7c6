/*
 * Hides a placeholder fence object while the sibling Socket holds a buildable and shows it again
 * when the buildable is removed. The built Fence component is handed to the placeholder's
 * EmptyFencePlace, if it has one, and cleared on removal.
 */
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.EnemySystem;
using _Project.Scripts.Runtime.ParkingSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.Building.Utils
{
    public class SocketBuildableGameObjectEvents : MonoBehaviour
    {
        [SerializeField] GameObject _fence;

        EmptyFencePlace _fencePlace;
        Socket _socket;
        
        private void Awake()
        {
            
            _fencePlace = _fence.GetComponent<EmptyFencePlace>();
            _socket = GetComponent<Socket>();

            // A socket that already holds a buildable when Awake runs gets the built state at
            // once, because the events subscribed below only report later changes.
            if(_socket.SocketBuildable)
                OnBuild();
            
            _socket.OnBuild += OnBuild;
            _socket.OnRemove += OnRemove;
        }

        private void OnBuild()
        {
            if (_fencePlace)
            {
                _fencePlace.Fence = _socket.SocketBuildable.GetComponent<Fence>();
            }

            _fence.SetActive(false);
        }

        private void OnRemove()
        {
            _fence.SetActive(true);

            if (_fencePlace)
            {
                _fencePlace.Fence = null;
            }
        }
    }
}
