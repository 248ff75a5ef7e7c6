using _Project.Scripts.Runtime.Wieldables._Wieldables.Carriable;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Character;

namespace _Project.Scripts.Runtime.Wieldables.Managers
{
    /// <summary>
    /// Carries picked-up objects in the character's hands.
    /// </summary>
    public interface IWieldableCarriableHandler : ICharacterModule
    {
        int CarryCount { get; }
        /// <summary>
        /// Returns false when the object can't be carried, so the pickup stays in the world.
        /// </summary>
        bool TryCarryObject(DataIdReference<CarriableDefinition> definition);
        void DropCarriedObjects(int count);
    }
}
