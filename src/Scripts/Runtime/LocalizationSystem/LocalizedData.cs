/*
 * A ScriptableObject asset holding a list of per-language texts, created from the
 * Configs/Localization menu.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Runtime.LocalizationSystem
{
    [CreateAssetMenu(fileName = "LocalizedData", menuName = "Configs/Localization/LocalizedData")]
    public class LocalizedData : ScriptableObject
    {
        public List<Localization> Localizations = new List<Localization>();
    }
}
