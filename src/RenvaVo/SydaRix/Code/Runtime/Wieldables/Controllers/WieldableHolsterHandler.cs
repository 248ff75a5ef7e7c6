/*
 * Puts away the character's active wieldable by asking the controller to equip nothing.
 */
using RenvaVo.WieldableSystem;
using UnityEngine;

namespace RenvaVo.SydaRix.Code.Runtime.Wieldables.Controllers
{
    public sealed class WieldableHolsterHandler : CharacterBehaviour
    {
        private IWieldablesController m_Controller;
        protected override void OnBehaviourEnabled()
        {
            this.GetModule(out m_Controller);
        }

        public void Holster()
        {
            // The call is ignored while an equip is in progress or when nothing is held. The
            // controller is fetched on enable, so Holster needs that to have run.
            if (m_Controller.IsEquipping) return;
            if (m_Controller.ActiveWieldable != null)
            {
                m_Controller.TryEquipWieldable(null, 1f, null);
            }
        }
    }
}
