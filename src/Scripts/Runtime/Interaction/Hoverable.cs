/*
 * Gives hover feedback for an object that carries serialized Interactable entries. Hovering turns
 * on the material effect only when at least one entry has an enabled interaction, and ending the
 * hover turns it off. It also exposes the entries as IInteractable and finds them by interaction
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using RenvaVo;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Input;
using UnityEngine;

namespace _Project.Scripts.Runtime.Interaction
{
    public class Hoverable : MonoBehaviour, IHoverable
    {
        [SerializeField] MaterialEffect m_MaterialEffect;
        [SerializeField] private List<Interactable> _interactable = new List<Interactable>();
        protected bool HoverActive { get; private set; }
        private List<IInteractable> _interactableList = new List<IInteractable>();
        public List<IInteractable> Interactable
        {
            get
            {
                // Filled lazily from the serialized list on first read, and refilled only while
                // empty, so later additions to the serialized list are not picked up once filled.
                if (_interactableList.Any() == false)
                {
                    _interactableList.AddRange(_interactable);
                }
                return _interactableList;
            }
        }
        public void OnHoverStart(ICharacter character)
        {
            // When every interaction on every entry is disabled, HoverActive stays false, so the
            // matching OnHoverEnd does nothing.
            if (!_interactable.Any(x => x.InteractionData.Any(y => y.InteractionEnabled)))
            {
                return;
            }

            if (m_MaterialEffect != null)
            {
                m_MaterialEffect.EnableDefaultEffect();
            }

            HoverActive = true;
        }

        public bool TryGetInteractableByType(InteractionType type, out IInteractable interactable)
        {
            interactable = null;
            foreach (var item in _interactable)
            {
                // Returns the first entry in list order that has data of the requested type,
                // whether or not that interaction is enabled.
                var action = item.InteractionData.FirstOrDefault(x => x.InteractionType ==  type);
                if (action != null)
                {
                    interactable = item;
                    return true;
                }
            }

            return false;
        }
        
        public virtual void OnHoverEnd(ICharacter character)
        {
            // Ends only a hover that OnHoverStart began, even if its interactions were disabled
            // meanwhile.
            if (!HoverActive)
            {
                return;
            }

            if (m_MaterialEffect != null)
            {
                m_MaterialEffect.DisableActiveEffect();   
            }

            HoverActive = false;
        }
    }
}
