using System.Collections.Generic;
using _Project.Scripts.Runtime.Common.Utilites;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.Building.Buildables
{
    /// <summary>
    /// A piece that can be previewed, placed and removed. Placing and removing reach the piece's
    /// IBuildablePlace and IBuildableRemove components only through AddModifiers and
    /// RemoveModifiers; components of other pieces attached below it are left to those pieces.
    /// </summary>
    public abstract class Buildable : MonoBehaviour
    {
        [SerializeField, DataReferenceDetails(HasAssetReference = true, HasIcon = true)]
        private DataIdReference<BuildableDefinition> _definition;

        [SerializeField]
        private MaterialEffect _materialEffect;

        [SerializeField, Tooltip("The piece's box in its own space, used for the overlap check while placing.")]
        private Bounds _localBounds;

        [SerializeField]
        private SoundsPlayer _buildSounds = new SoundsPlayer();

        private Collider[] _colliders;

        public BuildableDefinition Definition => _definition.Def;

        public MaterialEffect MaterialEffect => _materialEffect;

        /// <summary>
        /// Centred on the piece in world space, with extents along the piece's own axes, so it is
        /// meant to be checked as a box turned by the piece's rotation.
        /// </summary>
        public Bounds Bounds => new Bounds(transform.TransformPoint(_localBounds.center),
            Vector3.Scale(_localBounds.size, transform.lossyScale));

        protected virtual void Awake()
        {
            var colliders = new List<Collider>();

            // Socket triggers are switched by their sockets, not with the piece's body.
            foreach (var pieceCollider in GetComponentsInChildren<Collider>(true))
            {
                if (!pieceCollider.TryGetComponent(out Socket _))
                {
                    colliders.Add(pieceCollider);
                }
            }

            _colliders = colliders.ToArray();
        }

        /// <summary>
        /// Called when the piece is spawned as a preview that follows the builder's view.
        /// </summary>
        public abstract void OnCreated(bool playEffects = true);

        /// <summary>
        /// Called when the piece is placed for good.
        /// </summary>
        public abstract void OnBuilt(bool playEffects = true);

        public void AddModifiers()
        {
            foreach (var place in GetOwnComponents<IBuildablePlace>())
            {
                place.OnPlace();
            }
        }

        public void RemoveModifiers()
        {
            foreach (var remove in GetOwnComponents<IBuildableRemove>())
            {
                remove.OnRemove();
            }
        }

        protected void EnableColliders(bool enable)
        {
            foreach (var pieceCollider in _colliders)
            {
                if (pieceCollider != null)
                {
                    pieceCollider.enabled = enable;
                }
            }
        }

        protected void DoBuildEffects()
        {
            if (_buildSounds != null && _buildSounds.Source != null)
            {
                _buildSounds.PlaySound();
            }
        }

        private List<T> GetOwnComponents<T>()
        {
            var own = new List<T>();

            foreach (var component in GetComponentsInChildren<T>(true))
            {
                if (((Component)(object)component).GetComponentInParent<Buildable>(true) == this)
                {
                    own.Add(component);
                }
            }

            return own;
        }
    }
}
