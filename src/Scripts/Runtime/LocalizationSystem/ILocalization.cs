/*
 * Contract for localizable objects: initialize with a language, then update to another one.
 */
namespace _Project.Scripts.Runtime.LocalizationSystem
{
    public interface ILocalization
    {
        public void Initialize(LocalizationLanguage currentLanguage);
        public void UpdateLanguage(LocalizationLanguage currentLanguage);
    }
}
