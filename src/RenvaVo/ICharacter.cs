using RenvaVo.SydaRix.Code.Runtime.Inventory.Inventory;
using UnityEngine;

namespace RenvaVo
{
    /// <summary>
    /// A character made of modules: the components on its object or its children, found by a type they are.
    /// </summary>
    public interface ICharacter
    {
        Transform transform { get; }

        /// <summary>
        /// The transform the character looks through (its camera).
        /// </summary>
        Transform ViewTransform { get; }

        IInventory Inventory { get; }

        /// <summary>
        /// The character's module that is a T, or null when it has none.
        /// </summary>
        T GetModule<T>();

        void GetModule<T>(out T module);

        bool TryGetModule<T>(out T module);
    }
}
