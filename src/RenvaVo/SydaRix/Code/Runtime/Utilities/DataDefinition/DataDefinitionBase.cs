/*
 * Base ScriptableObject for data definitions. It holds a serialized integer id that starts at -1,
 * plus virtual name, full name, description and icon accessors. These default to empty or null,
 * and the base Name setter discards its value.
 */
using UnityEngine;

namespace RenvaVo.SydaRix.Code.Runtime.Utilities.DataDefinition
{
    public abstract class DataDefinitionBase : ScriptableObject
    {
        [SerializeField, Tooltip("Unique id (auto generated).")]
        protected int m_Id = -1;

        public int Id
        {
            get => m_Id;
            protected set => m_Id = value;
        }
        
        public virtual string Name { get => string.Empty; protected set { } }
        
        public virtual string FullName => Name;
        
        public virtual string Description => string.Empty;
        
        public virtual Sprite Icon => null;
    }
}
