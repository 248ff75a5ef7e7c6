using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Character;

namespace _Project.Scripts.Runtime.Weldable.Abilities
{
    /// <summary>
    /// Carries a piece of trash in the character's hands and drops it back into the world.
    /// </summary>
    public interface ITrashCarry : ICharacterModule
    {
        void StartCarry(ItemDefinition definition);
        void DropCarriedObjects();
    }
}
