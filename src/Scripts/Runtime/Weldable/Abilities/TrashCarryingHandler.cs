/*
 * Character behaviour that carries one trash item in hand and drops it into the world. On enable
 * it registers a TrashCarryingWieldable instance with the wieldables controller. StartCarry stores
 * the item, pushes an input context and an escape callback, and equips that wieldable, showing the
 * matching view once equipping finishes. DropCarriedObjects undoes the input changes, equips
 * nothing and hides the view. When an item is held, it also plays a sound and spawns the item's
 * pickup.
 */
using _Project.Scripts.Runtime.Common.Utilites;
using _Project.Scripts.Runtime.TrashSystem;
using RenvaVo;
using RenvaVo.InputSystem;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Character;
using RenvaVo.WieldableSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.Weldable.Abilities
{
    public class TrashCarryingHandler : CharacterBehaviour, ITrashCarry
    {
        [SerializeField] private SoundsPlayer _sounds;
        [SerializeField] private TrashCarryingWieldable _carryingPrefab;
        [SerializeField] private InputContextGroup _carryingContext;
        [SerializeField] private ObjectDropper.DropSettings _dropSettings;
        
        [SerializeField, Tooltip("The layer mask that will be used in checking for obstacles when items are dropped.")]
        private LayerMask _dropObstacleMask = ~(1 << 2);
        private IWieldablesController _wieldableController;
        private ICharacterMotor _characterMotor;
        private IWieldable _carryingInstance;
        private TrashCarryingWieldable _carryingWieldable;
        private ObjectDropper _objectDropper;
        private ItemDefinition _itemDefinition;
        
        protected override void OnBehaviourEnabled()
        {
            this.GetModule(out _wieldableController);
            this.GetModule(out _characterMotor);
            _objectDropper = new ObjectDropper(Character, Character.ViewTransform, _dropObstacleMask);
            _carryingInstance = _wieldableController.AddWieldable(_carryingPrefab, true, true);
            // The cast gives null when the instance is not a TrashCarryingWieldable, and
            // Initialize is then skipped.
            _carryingWieldable = _carryingInstance as TrashCarryingWieldable;
            if (_carryingWieldable != null)
                _carryingWieldable.Initialize();
        }

        public void StartCarry(ItemDefinition definition)
        {
            _itemDefinition = definition;
            InputManager.PushContext(_carryingContext);
            // Escape runs DropCarriedObjects, which pops this same callback again.
            InputManager.PushEscapeCallback(DropCarriedObjects);
            _wieldableController.TryEquipWieldable(_carryingInstance, 1.3f, OnEquipped);
        }

        private void OnEquipped()
        {
            // Runs as the equip completion callback, so the item's view appears only once the
            // wieldable is in hand.
            _carryingWieldable.EquipTrash(_itemDefinition);
        }

        public void DropCarriedObjects()
        {
            InputManager.PopContext(_carryingContext);
            InputManager.PopEscapeCallback(DropCarriedObjects);
            _wieldableController.TryEquipWieldable(null, 1f, null);
            _carryingWieldable.ResetTrash();
            // A null item means nothing is carried, so no sound plays and no pickup spawns. Input
            // and the wieldable have still been reset above.
            if (_itemDefinition == null)
                return;
            _sounds.PlaySound();
            // Scales the drop by current over default motor height. For example, a height of 0.9
            // with a default of 1.8 gives 0.5.
            var correctionFactor = _characterMotor.Height / _characterMotor.DefaultHeight;
            _objectDropper.DropObject(_dropSettings, _itemDefinition.Pickup, correctionFactor);
            // Cleared so a later drop call spawns nothing more.
            _itemDefinition = null;
        }
    }
}
