/*
 * Snaps structure pieces to sockets. Each frame UpdatePlacement picks a socket, poses the piece on
 * it and decides whether the piece may be placed. TryPlaceActiveBuildable adds the piece to that
 * socket's structure.
 */
using System;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.Building.Controllers.States
{
    /// <summary>
    /// Placement state for structure pieces: the piece snaps to the free socket in range that supports it and lies
    /// closest to the view's direction, within the view angle, and may be placed where it overlaps nothing.
    /// </summary>
    [Serializable]
    public class SocketPlacementState : PlacementState
    {
        private StructureBuildable _buildable;
        private Socket _socket;
        private bool _placementAllowed;

        public override Buildable Buildable => _buildable;

        public override bool ContinueBuildingOnPlaced => true;

        public override bool TrySetBuildable(Buildable buildable)
        {
            _buildable = buildable as StructureBuildable;
            _socket = null;
            _placementAllowed = false;
            return _buildable != null;
        }

        public override void UpdatePlacement(float rotationOffset)
        {
            var buildingManager = ServiceLocator.Get<IBuildingManager>();
            var view = Character.ViewTransform;
            // Starting at the threshold means only sockets strictly inside the view angle qualify.
            // With a 30° threshold and sockets at 12° and 20°, the 12° socket wins; on a tie the
            // earlier socket stays.
            var bestAngle = m_ViewAngleThreshold;
            _socket = null;
            // Sockets are searched around the character's position, while angles are measured from
            // the view's position.
            foreach (var socket in buildingManager.GetSockets(_buildable.Definition, Character.transform.position, m_BuildRange))
            {
                var angle = Vector3.Angle(view.forward, socket.Position - view.position);
                if (angle < bestAngle)
                {
                    bestAngle = angle;
                    _socket = socket;
                }
            }

            _buildable.gameObject.SetActive(_socket != null);
            if (_socket == null)
            {
                _placementAllowed = false;
                return;
            }

            // rotationOffset turns the piece about the socket's own Y axis, since the Euler turn
            // is applied after the socket rotation.
            _buildable.transform.SetPositionAndRotation(_socket.Position, _socket.Rotation * Quaternion.Euler(0f, rotationOffset, 0f));
            var bounds = _buildable.Bounds;
            // Only an overlap box against the structure mask decides placement; this state runs no
            // ray checks.
            _placementAllowed = !Physics.CheckBox(bounds.center, bounds.extents, _buildable.transform.rotation,
                buildingManager.StructureBuildableOverlapCheckMask);
            _buildable.MaterialEffect.EnableCustomEffect(_placementAllowed
                ? buildingManager.PlacementAllowedMaterialEffect
                : buildingManager.PlacementDeniedMaterialEffect);
        }

        public override bool TryPlaceActiveBuildable()
        {
            if (!_placementAllowed)
            {
                // _socket is set whenever placement is allowed, because a missing socket clears
                // _placementAllowed.
                return false;
            }

            _socket.SocketsStructure.AddPart(_buildable, _socket);
            _buildable.OnBuilt(true);
            return true;
        }
    }
}
