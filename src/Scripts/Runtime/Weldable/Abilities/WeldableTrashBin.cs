/*
 * Wieldable trash bin that collects hovered Trash objects up to a capacity of _trashSize units and
 * drops a trash bag through its DropHolder when full. Equipping pushes its input context and
 * holstering pops it. Use reads the hover info of the scene's InteractionHandler, which is found
 * once in Start, to pick the target.
 */
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.Audio;
using _Project.Scripts.Runtime.TrashSystem;
using _Project.Scripts.Weldable.Utils;
using RenvaVo.InputSystem;
using RenvaVo.SydaRix.Code.Runtime.Wieldables._Wieldables._Base;
using RenvaVo.WieldableSystem;
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.Weldable.Abilities
{
    public class WeldableTrashBin : Wieldable, IWeldableAutoClose, IUseInputHandler
    {
        [SerializeField]
        [Range(1, 25)]
        private int _trashSize = 12;
        [SerializeField]
        private Trash _trashBagPrefab;
        [SerializeField, InputContextDropdown]
        private InputContextGroup _inputContextGroup;

        private DropHolder _dropHolder;
        private IInteractionHandler _interactionHandler;
        private int _currentSize;
        
        public UnityAction OnAutoClose { get; set; }
        public ActionBlockHandler UseBlocker { get; } = new ActionBlockHandler();

        private void Start()
        {
            _dropHolder = GetComponent<DropHolder>();
            _interactionHandler = FindObjectOfType<InteractionHandler>();
        }

        public override void OnEquip()
        {
            base.OnEquip();
            InputManager.PushContext(_inputContextGroup);
        }

        public override void OnHolster(float holsterSpeed)
        {
            base.OnHolster(holsterSpeed);
            InputManager.PopContext(_inputContextGroup);
        }

        public void Use(UsePhase usePhase)
        {
            // Only the Start phase collects; End, Hold and any other phase do nothing.
            if(usePhase != UsePhase.Start) return;
            var info = _interactionHandler.HoverInfo;
            if (info.IsHoverable && _interactionHandler.HoverInfo.Collider.TryGetComponent(out Trash trash))
            {
                // Trash that would overflow the bin is left in place. With a capacity of 12 and 10
                // held, a size of 3 is refused, while a size of 2 fills the bin to 12, which drops
                // a bag and resets the count.
                if(_currentSize + trash.Size > _trashSize) { return; }
                _currentSize += trash.Size;
                Destroy(trash.gameObject);
                ServiceLocator.Get<IAudioManager>().PlayPickUpSound();
                if(_currentSize >= _trashSize)
                {
                    UpdateTrashCount();
                }
            }
        }

        private void UpdateTrashCount()
        {
            // The bag prefab's GameObject is handed to the DropHolder before the count returns to
            // zero.
            _dropHolder.DropObject(_trashBagPrefab.gameObject);
            _currentSize = 0;
        }
    }
}
