/*
 * Game service for an integer currency amount, with add and subtract methods and a settable update
 * callback.
 */
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.CurrencySystem
{
    public interface ICurrencyManager : IGameService
    {
        System.Action CurrencyAmountUpdated { get; set; }
        void AddCurrency(int amount);
        int GetCurrencyAmount();
        void SubtractCurrency(int amount);
    }
}
