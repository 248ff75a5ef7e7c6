using System;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo;
using UnityEngine;
using Object = System.Object;

namespace _Project.Scripts.Runtime.Building.Controllers.States {
    /// <summary>
    /// Placement state for drawable pieces. A piece can only be placed on a supported socket that
    /// the character is facing, and only where it does not overlap the level.
    /// </summary>
    [Serializable]
    public class DrawablePlacementState : PlacementState {
        public override Buildable Buildable => _buildable;
        public override bool ContinueBuildingOnPlaced => true;

        private bool _placementAllowed;
        private DrawableBuildable _buildable;
        private Quaternion _buildablePrefabRotation;

        private Socket _socket;
        private Collider _surface;

        public override bool TrySetBuildable(Buildable buildable) {
            if (buildable == null) {
                _buildable = null;
                return false;
            }

            // Any buildable that is not a DrawableBuildable leaves _buildable null and returns
            // false.
            _buildable = buildable as DrawableBuildable;
            _buildablePrefabRotation = buildable.Definition.Prefab.transform.rotation;
            if (_buildable != null) {

                // Starts as allowed to match the allowed effect applied below. UpdatePlacement
                // then swaps materials only when the result first differs.
                _placementAllowed = true;
                _buildable.MaterialEffect.EnableCustomEffect(ServiceLocator.Get<IBuildingManager>().PlacementAllowedMaterialEffect);
                return true;
            }

            return false;
        }

        public override void UpdatePlacement(float rotationOffset) {
            //Find a socket and snap to it, so the collisions are checked where the piece would stand
            _socket = FindSocket(_buildable);
            if (_socket != null) {
                SnapToSocket(_buildable, _socket);
            }

            //Check for any collisions
            var placementAllowed = !CheckForCollisions(_buildable);

            //If no socket is found don't allow placement
            if (_socket == null) {
                placementAllowed = false;
            }

            //If the placement state has changed, apply a new material
            if (placementAllowed != _placementAllowed) {
                // The effect is applied only when the state flips, not every frame.
                _buildable.MaterialEffect.EnableCustomEffect(placementAllowed 
                    ? ServiceLocator.Get<IBuildingManager>().PlacementAllowedMaterialEffect 
                    : ServiceLocator.Get<IBuildingManager>().PlacementDeniedMaterialEffect);
            }

            _placementAllowed = placementAllowed;
            
            //If a socket was found...
            if (_socket != null) {
                //Activate the GameObject if it's not active
                if (!_buildable.gameObject.activeSelf) {
                    Buildable.gameObject.SetActive(true);
                }
                
            //If no socket was found...
            } else {
                //Deactivate the GameObject if it's not deactivated
                if (_buildable.gameObject.activeSelf) {
                    // Hides the preview so it is not left at the last socket it snapped to.
                    Buildable.gameObject.SetActive(false);
                }
            }
        }

        public override bool TryPlaceActiveBuildable() {
            if (!_placementAllowed) {
                return false;
            }

            // Relies on _socket from the most recent UpdatePlacement, which cleared
            // _placementAllowed whenever no socket was found.
            _socket.SocketsStructure.AddPart(_buildable, _socket);

            _buildable.OnBuilt(true);
            _buildable.gameObject.SetActive(true);
            
            return true;
        }

        private Socket FindSocket(StructureBuildable buildable) {
            //Get a reference to the building module's layer
            var layerMask =
                (LayerMask) ((1 << ServiceLocator.Get<IBuildingManager>().BuildableLayer) |
                             (1 << ServiceLocator.Get<IBuildingManager>().BuildablePreviewLayer));

            //Create a list of overlapping colliders
            var hitCount = PhysicsUtils.OverlapSphereNonAlloc(Character.transform.position, m_BuildRange, out var hitColliders, layerMask,
                QueryTriggerInteraction.Collide);

            //Loop through all the colliders that are overlapping
            var bestMatchAngle = float.PositiveInfinity;
            Socket bestMatchSocket = null;
            for (var i = 0; i < hitCount; i++) {
                //Check if the overlapping object has a socket component
                var socket = hitColliders[i].GetComponent<Socket>();
                if (socket == null) {
                    continue;
                }

                //Check if the socket is looking in the right direction
                var viewRay = new Ray(Character.ViewTransform.position, Character.ViewTransform.forward);
                CheckSocket(viewRay, buildable, socket, ref bestMatchSocket, ref bestMatchAngle);
            }

            return bestMatchSocket;
        }

        private void SnapToSocket(Buildable buildable, Socket socket) {
            //Move the buildable to the socket's position
            var socketTransform = socket.transform;
            var socketPosition = socketTransform.position;
            var socketRotation = socketTransform.rotation;
            buildable.transform.SetPositionAndRotation(socketPosition, socketRotation);
        }

        private void CheckSocket(Ray viewRay, StructureBuildable buildable, Socket socket,
            ref Socket bestMatchSocket, ref float bestMatchAngle) {
            if (!socket.SupportsBuildable(buildable)) {
                return;
            }

            //If this socket is outside the build range, skip it
            if ((socket.transform.position - Character.transform.position).sqrMagnitude > m_BuildRange * m_BuildRange) {
                return;
            }

            //Find the angle between the forward looking direction and the direction from the player to the socket
            var angle = Vector3.Angle(viewRay.direction, socket.transform.position - viewRay.origin);

            //If this socket is a closer match than the closest socket, and within the correct angle range, replace the best match socket
            if (angle < bestMatchAngle && angle < m_ViewAngleThreshold) {
                bestMatchAngle = angle;
                bestMatchSocket = socket;
            }
        }

        private bool CheckForCollisions(StructureBuildable buildable) {
            //Check for overlaps with the existing level
            var buildableBounds = buildable.Bounds;
            var mask = ServiceLocator.Get<IBuildingManager>().StructureBuildableOverlapCheckMask;
            // Bounds.extents is already half the size, which is what CheckBox expects. The box is
            // turned to the piece's rotation.
            return Physics.CheckBox(buildableBounds.center, buildableBounds.extents, buildable.transform.rotation, mask);
        }
    }
}
