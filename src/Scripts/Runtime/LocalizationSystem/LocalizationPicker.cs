/*
 * Returns the text whose language matches the current game language, or null when the list has no
 * entry for it.
 */
using System;
using System.Collections.Generic;
using RenvaVo.SydaRix.Code.Runtime.UISystem.Menu;
using UnityEngine;

namespace _Project.Scripts.Runtime.LocalizationSystem
{
    [Serializable]
    public class LocalizationPicker
    {
        public List<Localization> Localizations = new List<Localization>();

        public string GetText()
        {
            return Localizations.Find(x => x.Language == GameSettings.GetCurrentLocalization())?.Text;
        }
    }
}
