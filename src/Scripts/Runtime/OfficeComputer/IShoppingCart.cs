/*
 * Game service that adds PurchasableDefinition items to a cart and exposes an integer TotalCost
 * with a change event.
 */
using _Project.Scripts.Runtime.Shop;
using System;
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.OfficeComputer
{
    public interface IShoppingCart : IGameService
    {
        int TotalCost { get; }
        event Action OnChangeTotalCost;
        void AddItem(PurchasableDefinition item);
    }
}
