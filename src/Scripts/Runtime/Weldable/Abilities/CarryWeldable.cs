/*
 * Wieldable that instantiates a supplied view object as a child of _movingPoint and destroys that
 * instance again when the wieldable is holstered.
 */
using RenvaVo.SydaRix.Code.Runtime.Wieldables._Wieldables._Base;
using UnityEngine;


namespace _Project.Scripts.Runtime.Weldable.Abilities
{
    public class CarryWeldable : Wieldable
    {
        [SerializeField] private Transform _movingPoint;

        private GameObject _prefabInstance;

        public void SetCarryView(GameObject view)
        {
            _prefabInstance = Instantiate(view, _movingPoint);
        }

        public override void OnHolster(float holsterSpeed)
        {
            base.OnHolster(holsterSpeed);
            Destroy(_prefabInstance);
        }
    }
}
