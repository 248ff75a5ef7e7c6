/*
 * Stores one item property as an id, a type and a single float, and exposes that float through
 * typed views. Boolean reads it as greater than zero, and Integer and ItemId truncate it. A setter
 * changes nothing unless the property's type matches. Matching writes go through SetInternalValue,
 * which raises Changed only when the value moves by more than 0.01.
 */
using System;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;

using UnityEngine;

namespace RenvaVo.InventorySystem
{
    [Serializable]
    public sealed class ItemProperty : IItemProperty
    {
        [SerializeField]
        private int m_Id;

        [SerializeField]
        private ItemPropertyType m_Type;

        [SerializeField]
        private float m_Value;

        public int Id => m_Id;

        /// <summary>
        /// Looks the name up in the definition registry by id on every read.
        /// </summary>
        public string Name => DataDefinition<ItemPropertyDefinition>.GetWithId(m_Id).Name;

        public ItemPropertyType Type => m_Type;

        public bool Boolean
        {
            get => m_Value > 0;
            set
            {
                if (m_Type != ItemPropertyType.Boolean)
                    return;

                SetInternalValue(value ? 1 : 0);
            }
        }

        public int Integer
        {
            get => (int)m_Value;
            set
            {
                if (m_Type != ItemPropertyType.Integer)
                    return;

                SetInternalValue(value);
            }
        }

        public float Float
        {
            get => m_Value;
            set
            {
                if (m_Type != ItemPropertyType.Float)
                    return;

                SetInternalValue(value);
            }
        }

        public int ItemId
        {
            get => (int)m_Value;
            set
            {
                if (m_Type != ItemPropertyType.Item)
                    return;

                // Values past ±9999999 are clamped, and every integer in that range is exact in a
                // float.
                SetInternalValue(Mathf.Clamp(value, -9999999, 9999999));
            }
        }

        public event PropertyChangedCallback Changed;

        public ItemProperty(ItemPropertyDefinition definition, float value)
        {
            m_Id = definition.Id;
            m_Type = definition.Type;
            m_Value = value;
        }
        
        /// <summary>
        /// Shallow copy, so the clone also keeps the Changed subscribers present when it was
        /// copied.
        /// </summary>
        public IItemProperty GetClone() => (IItemProperty)MemberwiseClone();

        private void SetInternalValue(float value)
        {
            float prevVal = m_Value;
            m_Value = value;

            // A move of 0.01 or less, such as 1.0 to 1.005, stores the value without notifying.
            if (Math.Abs(prevVal - m_Value) > 0.01f)
                Changed?.Invoke(this);
        }
    }
}
