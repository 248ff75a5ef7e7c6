using RenvaVo.SydaRix.Code.Runtime.Wieldables._Wieldables._Base;
using UnityEngine;

namespace _Project.Scripts.Runtime.Wieldables._Wieldables.Carriable
{
    /// <summary>
    /// An action of a carried object. It sits on or under the carriable wieldable, whose
    /// character is the one carrying it.
    /// </summary>
    public abstract class CarriableActionBehaviour : MonoBehaviour
    {
        private Wieldable _carriable;

        protected Wieldable Carriable
        {
            get
            {
                if (_carriable == null)
                {
                    _carriable = GetComponentInParent<Wieldable>(true);
                }

                return _carriable;
            }
        }

        /// <summary>
        /// Returns whether the action was used.
        /// </summary>
        public abstract bool TryUseCarriable();
    }
}
