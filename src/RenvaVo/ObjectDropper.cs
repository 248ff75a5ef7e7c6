using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace RenvaVo
{
    /// <summary>
    /// Drops objects in front of a character: at the settings' height above its feet (scaled, e.g. halved
    /// when crouching), the settings' distance along where it looks, brought closer when an obstacle in the
    /// mask is in the way. The character's own colliders are not obstacles.
    /// </summary>
    public sealed class ObjectDropper
    {
        private readonly ICharacter _character;
        private readonly Transform _view;
        private readonly int _obstacleMask;

        public ObjectDropper(ICharacter character, Transform view, int obstacleMask)
        {
            _character = character;
            _view = view;
            _obstacleMask = obstacleMask;
        }

        public void DropObject(DropSettings settings, GameObject prefab, float heightMod)
        {
            if (prefab == null)
            {
                return;
            }

            Transform root = _character.transform;
            Vector3 forward = Vector3.ProjectOnPlane(_view.forward, Vector3.up);
            if (forward.sqrMagnitude < 0.0001f)
            {
                forward = Vector3.ProjectOnPlane(root.forward, Vector3.up);
            }

            forward.Normalize();

            Vector3 origin = root.position + Vector3.up * (settings.Height * heightMod);
            float distance = settings.Distance;

            foreach (RaycastHit hit in Physics.RaycastAll(origin, forward, settings.Distance + settings.ObstacleOffset,
                         _obstacleMask, QueryTriggerInteraction.Ignore))
            {
                if (!hit.collider.transform.IsChildOf(root))
                {
                    distance = Mathf.Min(distance, Mathf.Max(0f, hit.distance - settings.ObstacleOffset));
                }
            }

            Vector3 position = origin + forward * distance;
            Quaternion rotation = Quaternion.LookRotation(forward) * Quaternion.Euler(settings.Rotation);
            Object.Instantiate(prefab, position, rotation);
        }

        /// <summary>
        /// Where a dropped object appears relative to the character.
        /// </summary>
        [Serializable]
        public sealed class DropSettings
        {
            [SerializeField, Tooltip("Height of the drop point above the character's feet.")]
            private float _height = 1f;

            [SerializeField, Tooltip("Distance of the drop point in front of the character.")]
            private float _distance = 0.75f;

            [SerializeField, Tooltip("Gap kept between the dropped object and an obstacle in front.")]
            private float _obstacleOffset = 0.25f;

            [SerializeField, Tooltip("Rotation of the dropped object relative to the look direction.")]
            private Vector3 _rotation;

            public float Height => _height;

            public float Distance => _distance;

            public float ObstacleOffset => _obstacleOffset;

            public Vector3 Rotation => _rotation;
        }
    }
}
