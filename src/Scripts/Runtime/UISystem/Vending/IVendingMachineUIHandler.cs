/*
 * Vending screen service: shows a vending place with a finish callback, and hides it.
 */
using System;
using _Project.Scripts.Runtime.OfficeComputer;
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.UISystem.Vending
{
    public interface IVendingMachineUIHandler : IGameService
    {
        void EnableUI(IVendingPlace vendingPlace, Action onFinishInspection);
        void DisableUI();
    }
}
