/*
 * Asset for a buildable category: a group definition over buildable definitions whose only added
 * data is an inspector-assigned icon, returned by Icon.
 */
using RenvaVo.SydaRix.Code.Runtime.Utilities.DataDefinition;
using UnityEngine;

namespace _Project.Scripts.Runtime.Building.Buildables
{
    [CreateAssetMenu(menuName = "Configs/Building/BuildableCategory", fileName = "(BuildableCategory)")]
    public sealed class BuildableCategoryDefinition : GroupDefinition<BuildableCategoryDefinition, BuildableDefinition>
    { 
        [SerializeField]
        private Sprite m_Icon;

        public override Sprite Icon => m_Icon;
    }
}
