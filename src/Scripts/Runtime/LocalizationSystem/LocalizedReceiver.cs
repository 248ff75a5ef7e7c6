/*
 * Sets a TextMeshProUGUI on the same object to the asset's text for the current language. It
 * subscribes to the localization manager on Awake and unsubscribes on destroy.
 */
using _Project.Scripts.Runtime.LocatorServices;
using TMPro;
using UnityEngine;

namespace _Project.Scripts.Runtime.LocalizationSystem
{
    public class LocalizedReceiver : MonoBehaviour, ILocalization
    {
        [SerializeField] private LocalizedData _data;
        private TextMeshProUGUI _textMeshPro;
        
        private void Awake()
        {
            ServiceLocator.Get<ILocalizationManager>().Subscribe(this);
        }
        private void OnDestroy()
        {
            ServiceLocator.Get<ILocalizationManager>().UnSubscribe(this);
        }
        public void Initialize(LocalizationLanguage currentLanguage)
        {
            _textMeshPro = GetComponent<TextMeshProUGUI>();
            // Text is read straight from the Find result, so the asset needs an entry for each
            // language used; UpdateLanguage relies on the component cached here.
            _textMeshPro.text = _data.Localizations.Find(x => x.Language == currentLanguage).Text;
        }

        public void UpdateLanguage(LocalizationLanguage currentLanguage)
        {
            _textMeshPro.text = _data.Localizations.Find(x => x.Language == currentLanguage).Text;
        }
    }
}
