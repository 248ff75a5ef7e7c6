/*
 * Shows the ability wheel while the weldable abilities manager reports an inspection. On start,
 * every selector is reset to locked. Each ability from the manager is then matched to the selector
 * with the same AbilityId and handed its select callback, and the view is enabled. When the
 * inspection ends, all selectors are reset and the view is hidden.
 */
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.Weldable;
using RenvaVo.UISystem;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace _Project.Scripts.Runtime.GUi.AbilitiesSelector
{
    /// <summary>
    /// Root class for Ability wheel
    /// </summary>
    public class AbilitiesWheelUI : PlayerUIBehaviour
    {
        [SerializeField] private List<AbilitySelector> abilitySelectors;
        [SerializeField] private View view;
        private IWeldableAbilitiesManager _weldableAbilitiesManager;

        protected override void OnAttachment()
        {
            GetModule(out _weldableAbilitiesManager);
            _weldableAbilitiesManager.InspectionEnded += CloseUI;
            _weldableAbilitiesManager.InspectionStarted += OpenUI;
        }

        private void OpenUI()
        {
            // Resetting first means selectors whose ability isn't listed stay locked.
            abilitySelectors.ForEach(x => x.ResetData());
            
            _weldableAbilitiesManager.GetAbilities().ForEach(SetAbility);
            
            view.Enable();
        }

        private void SetAbility(AbilityUsageData abilityData)
        {
            var ability = abilitySelectors.FirstOrDefault(x => x.AbilityId == abilityData.AbilityId);
            // Abilities with no matching selector are skipped. A null OnUiSelect still leaves its
            // selector showing the locked icon.
            if (ability)
                ability.SetupData(abilityData.OnUiSelect);
        }

        private void CloseUI()
        {
            abilitySelectors.ForEach(x => x.ResetData());
            view.Disable();
        }
    }
}
