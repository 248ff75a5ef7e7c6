/*
 * Empty serializable abstract base for item data, which only subclasses can construct.
 */
using System;

namespace RenvaVo.InventorySystem
{
    [Serializable]
    public abstract class ItemData
    {
        protected ItemData()
        {
        }
    }
}
