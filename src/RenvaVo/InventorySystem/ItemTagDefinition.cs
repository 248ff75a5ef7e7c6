/*
 * Defines an editor-creatable tag asset whose Name and FullName both return the serialized tag
 * name. Name can be set only from within the class.
 */
using UnityEngine;

namespace RenvaVo.InventorySystem
{
    [CreateAssetMenu(menuName = "RenvaVo/Items/Item Tag", fileName = "(Tag) ")]
    public sealed class ItemTagDefinition : DataDefinition<ItemTagDefinition>
    {
        #region Fields

        [SerializeField]
        private string m_TagName;

        #endregion
        
        #region Properties

        public override string Name
        {
            get => m_TagName;
            protected set => m_TagName = value;
        }

        public override string FullName => m_TagName;
        #endregion
    }
}
