using RenvaVo.SydaRix.Code.Runtime.Character;

namespace _Project.Scripts.Runtime.Inventory.Controllers
{
    public interface IInventoryInspectManager : ICharacterModule
    {
        /// <summary>
        /// Closes the inventory view; does nothing while it is closed.
        /// </summary>
        void StopInspection();
    }
}
