/*
 * Game service where ILocalization objects subscribe and unsubscribe; UpdateLanguage takes no
 * language argument.
 */
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.LocalizationSystem
{
    public interface ILocalizationManager : IGameService
    {
        public void Subscribe(ILocalization localization);
        void UpdateLanguage();

        public void UnSubscribe(ILocalization localization);
    }
}
