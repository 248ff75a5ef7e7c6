/*
 * Carriable action that looks up the character's structure detector module the first time it is
 * used and keeps it in a field, then logs the structure in preview. Use fails only when no
 * detector module exists.
 */
using _Project.Scripts.Runtime.Building.Controllers;
using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo;
using RenvaVo.WieldableSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.Wieldables._Wieldables.Carriable.Actions
{
    public class CarriableChargeAction : CarriableActionBehaviour
    {
        private IStructureDetector m_StructureDetector;
        public override bool TryUseCarriable()
        {
            if (m_StructureDetector != null || Carriable.Character.TryGetModule(out m_StructureDetector))
            {
                Debug.Log(m_StructureDetector.StructureInPreview);
                return true;
            }

            return false;
        }

    }
}
