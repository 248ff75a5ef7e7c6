/*
 * Pairs one language with its text in serialized localization lists.
 */
using System;

namespace _Project.Scripts.Runtime.LocalizationSystem
{
    [Serializable]
    public class Localization
    {
        public LocalizationLanguage Language;
        public string Text;
    }
}
