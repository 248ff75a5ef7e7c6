/*
 * Keeps the registered ILocalization receivers and pushes the current language from GameSettings
 * to them. Each receiver gets it once when it subscribes, and all of them get it again whenever
 * UpdateLanguage is called.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.UISystem;
using RenvaVo.SydaRix.Code.Runtime.UISystem.Menu;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.LocalizationSystem
{
    public class LocalizationManager : MonoBehaviour, ILocalizationManager, IGameService
    {
        private List<ILocalization> _localizations = new List<ILocalization>();

        public void Subscribe(ILocalization localization)
        {
            // A repeat subscribe is ignored, so Initialize runs only once per receiver while it
            // stays registered.
            if (_localizations.Contains(localization))
            {
                return;
            }
            _localizations.Add(localization);
            localization.Initialize(GameSettings.GetCurrentLocalization());
        }

        public void UpdateLanguage()
        {
            _localizations.ForEach(x => { x.UpdateLanguage(GameSettings.GetCurrentLocalization()); });
        }

        public void UnSubscribe(ILocalization localization)
        {
            if (!_localizations.Contains(localization))
            {
                return;
            }
            _localizations.Remove(localization);
        }
    }
}
