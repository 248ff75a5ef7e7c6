using System.Collections.Generic;
using _Project.Scripts.Runtime.Wieldables._Wieldables.Carriable;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.Wieldables.Managers
{
    /// <summary>
    /// The objects the character carries in its hands, up to a maximum count; dropping lets go of the newest.
    /// </summary>
    public class WieldableCarriableHandler : MonoBehaviour, IWieldableCarriableHandler
    {
        [SerializeField, Min(1)]
        private int _maxCarryCount = 1;

        private readonly List<CarriableDefinition> _carried = new List<CarriableDefinition>();

        public int CarryCount => _carried.Count;

        public bool TryCarryObject(DataIdReference<CarriableDefinition> definition)
        {
            if (definition.IsNull || _carried.Count >= _maxCarryCount)
            {
                return false;
            }

            _carried.Add(definition.Def);
            return true;
        }

        public void DropCarriedObjects(int count)
        {
            _carried.RemoveRange(Mathf.Max(0, _carried.Count - count), Mathf.Min(count, _carried.Count));
        }
    }
}
