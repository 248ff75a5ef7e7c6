using System;
using UnityEngine;

namespace RenvaVo
{
    /// <summary>
    /// A serialized reference to a definition by its id; the id 0 stands for no definition.
    /// </summary>
    [Serializable]
    public struct DataIdReference<T> where T : DataDefinition<T>
    {
        [SerializeField]
        private int m_Value;

        public DataIdReference(int id)
        {
            m_Value = id;
        }

        public int Id => m_Value;

        public bool IsNull => m_Value == 0;

        public T Def => IsNull ? null : DataDefinition<T>.GetWithId(m_Value);

        public static implicit operator DataIdReference<T>(int id) => new DataIdReference<T>(id);

        public static explicit operator int(DataIdReference<T> reference) => reference.m_Value;

        /// <summary>
        /// Matches a definition with the same id; a null definition matches a null reference.
        /// </summary>
        public static bool operator ==(DataIdReference<T> reference, T definition)
        {
            return definition == null ? reference.IsNull : reference.m_Value == definition.Id;
        }

        public static bool operator !=(DataIdReference<T> reference, T definition)
        {
            return !(reference == definition);
        }

        public override bool Equals(object obj)
        {
            return obj is DataIdReference<T> other && other.m_Value == m_Value;
        }

        public override int GetHashCode()
        {
            return m_Value;
        }
    }
}
