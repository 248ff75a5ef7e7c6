/*
 * Asset describing one buildable: its name, icon, description and the Buildable prefab that gets
 * placed. GetAllBuildablesOfType lets callers pick out the definitions whose prefab has a given
 * component type.
 */
using UnityEngine;
using System.Linq;
using RenvaVo;

namespace _Project.Scripts.Runtime.Building.Buildables
{
    [CreateAssetMenu(menuName = "Configs/Building/Buildable Definition", fileName = "(Buildable)")]
    public sealed class BuildableDefinition : GroupMemberDefinition<BuildableDefinition, BuildableCategoryDefinition>
    {
        public override string Name
        {
            get => m_BuildableName;
            protected set
            {
                m_BuildableName = value;
            }
        }

        public override Sprite Icon => m_Icon;

        public override string Description => m_Description;
        
        [SerializeField]
        private string m_BuildableName;
        
        [SerializeField, SpritePreview, Tooltip("Item Icon.")]
        private Sprite m_Icon;

        [SerializeField, Tooltip("Corresponding pickup for this item, so you can actually drop it, or pick it up from the ground.")]
        private Buildable m_Prefab;
        
        [SerializeField, Tooltip("Item description to display in the UI."), Multiline]
        private string m_Description;

        public Buildable Prefab => m_Prefab;

        /// <summary>
        /// Matches on the prefab's exact runtime type, so definitions whose prefab is a subclass of
        /// T are not returned.
        /// </summary>
        public static BuildableDefinition[] GetAllBuildablesOfType<T>() where T : Buildable
        {
            return Definitions.Where(def => def.Prefab.GetType() == typeof(T)).ToArray();
        }
    }
}
