/*
 * Polls the security system and shows its percentage as a colored fill bar. Awake resolves the
 * system and draws once, and Update then refreshes every _checkDelay seconds. The color comes from
 * a serialized list of thresholds compared against the 0 to 1 fill.
 */
using _Project.Scripts.Runtime.EnemySystem;
using _Project.Scripts.Runtime.LocatorServices;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace _Project.Scripts.Runtime.GUi.Security
{
    public class SecurityViewer : MonoBehaviour
    {
        [SerializeField] private float _checkDelay = 1f;
        [SerializeField] private Image _imageFill;
        [SerializeField] private List<BarColorView> _colorViews = new List<BarColorView>();
        
        private ISecuritySystem _securitySystem;
        private float _currentTime;
        
        private void Awake()
        {
            _securitySystem = ServiceLocator.Get<ISecuritySystem>();
            OnChangeSecurityPercentage();
        }
        
        private void Update()
        {
            if (_currentTime >= _checkDelay)
            {
                OnChangeSecurityPercentage();
                _currentTime = 0;
            }
            _currentTime += Time.deltaTime;
        }

        private void OnChangeSecurityPercentage()
        {
            // GetSecurityPercentage is on a 0 to 100 scale, so 75 becomes a fill of 0.75.
            _imageFill.fillAmount = _securitySystem.GetSecurityPercentage() / 100f;
            OnChangeColor(_imageFill.fillAmount);
        }

        private void OnChangeColor(float currentPercentage)
        {
            float totalPercentage = 0;

            _colorViews.ForEach(x => x.Percentage += totalPercentage);
            Color settingColor = _colorViews.First().EnergyColor;
            
            // Every entry whose threshold is at or above the fill overwrites the color, so the
            // last matching entry in list order wins; if none match, the first entry's color
            // stays. Example: entries at 1.0, 0.5 and 0.2 with a fill of 0.3 pick the 0.5 entry.
            // First throws on an empty list.
            foreach (BarColorView colorView in _colorViews)
            {
                if (currentPercentage <= colorView.Percentage)
                {
                    settingColor = colorView.EnergyColor;
                }
            }
            _imageFill.color = settingColor;
        }

        private void OnDestroy()
        {
            _securitySystem.OnChangeSecurityPercentage -= OnChangeSecurityPercentage;
        }
    }
    
    [System.Serializable]
    public class BarColorView
    {
        public Color EnergyColor;
        public float Percentage;
    }
}
