using _Project.Scripts.Runtime.Workstations;
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.VendingMachines
{
    /// <summary>
    /// Keeps the placed vending machines and hands customers one to use.
    /// </summary>
    public interface IVendingMachinesManager : IGameService
    {
        void AddVendingMachine(VendingMachine vendingMachine);
        void RemoveVendingMachine(VendingMachine vendingMachine);
        int GetActiveVendingMachines();
        bool TryUseVendingMachine(out VendingMachine vendingMachine);
    }
}
