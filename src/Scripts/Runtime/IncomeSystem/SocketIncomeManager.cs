/*
 * Feeds the decor income collected by a SocketIncomeBridge in its parents into the parent
 * ObjectIncomeManager as an income modifier.
 */
using _Project.Scripts.Runtime.Building.Buildables;
using UnityEngine;

namespace _Project.Scripts.Runtime.IncomeSystem
{
    public class SocketIncomeManager : IncomeModifier,  IBuildablePlace, IBuildableRemove
    {
        private SocketIncomeBridge _socketIncomeBridge;

        public override float CurrentIncomeModifierValue
        {
            get
            {
                if (!_socketIncomeBridge)
                {
                    return 0;
                }
                
                return _socketIncomeBridge.Income;
            }
        }

        public void OnPlace()
        {
            // The bridge lookup runs on every placement and replaces any earlier result. Without a
            // bridge the modifier still registers but reports 0.
            _socketIncomeBridge = GetComponentInParent<SocketIncomeBridge>(includeInactive: true);
            RegisterModifier();
        }

        public void OnRemove()
        {
            UnregisterModifier();
        }
    }
}
