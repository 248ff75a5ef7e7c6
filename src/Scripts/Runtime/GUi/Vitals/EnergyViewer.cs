/*
 * Shows the player's energy as a fill bar whose color comes from a serialized threshold list.
 * OnAttachment gets the energy module, subscribes to its change event and draws once; OnDetachment
 * unsubscribes.
 */
using _Project.Scripts.Runtime.Vitals;
using RenvaVo.UISystem;

namespace _Project.Scripts.Runtime.GUi.Vitals
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    public class EnergyViewer : PlayerUIBehaviour
    {
        [SerializeField] private Image _imageFill;
        [SerializeField] private List<EnergyColorView> _colorViews = new List<EnergyColorView>();

        private IEnergyManager _energyManager;

        protected override void OnAttachment()
        {
            GetModule(out _energyManager);
            _energyManager.OnChange += OnChangeEnergy;
            OnChangeEnergy();
        }
        protected override void OnDetachment()
        {
            _energyManager.OnChange -= OnChangeEnergy;
        }

        private void OnChangeEnergy()
        {
            _imageFill.fillAmount = _energyManager.Energy / _energyManager.MaxEnergy;
            OnChangeColor(_imageFill.fillAmount);
        }

        private void OnChangeColor(float currentPercentage)
        {
            float totalPercentage = 0;

            _colorViews.ForEach(x => x.Percentage += totalPercentage);
            Color settingColor = _colorViews.First().EnergyColor;
            
            // The last entry in list order whose threshold is at or above the fill sets the color,
            // falling back to the first entry. With thresholds 1.0, 0.5 and 0.2 and a fill of 0.3,
            // the 0.5 entry wins. An empty list makes First throw.
            foreach (EnergyColorView energyColorView in _colorViews)
            {
                if (currentPercentage <= energyColorView.Percentage)
                {
                    settingColor = energyColorView.EnergyColor;
                }
            }
            _imageFill.color = settingColor;
        }
    }

    [System.Serializable]
    public class EnergyColorView
    {
        public Color EnergyColor;
        public float Percentage;
    }
}
