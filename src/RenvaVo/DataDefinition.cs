using System.Collections.Generic;
using RenvaVo.SydaRix.Code.Runtime.Utilities.DataDefinition;

namespace RenvaVo
{
    /// <summary>
    /// A definition asset of type T, found by its id among the live T instances.
    /// </summary>
    public abstract class DataDefinition<T> : DataDefinitionBase where T : DataDefinition<T>
    {
        private static readonly Dictionary<int, T> s_DefinitionsById = new Dictionary<int, T>();

        /// <summary>
        /// Every live T, inactive ones included.
        /// </summary>
        public static T[] Definitions => FindObjectsOfType<T>(true);

        /// <summary>
        /// Null when no live T has this id.
        /// </summary>
        public static T GetWithId(int id)
        {
            if (s_DefinitionsById.TryGetValue(id, out T definition) && definition != null && definition.Id == id)
                return definition;

            s_DefinitionsById.Clear();
            foreach (T def in Definitions)
                s_DefinitionsById.TryAdd(def.Id, def);

            return s_DefinitionsById.TryGetValue(id, out definition) ? definition : null;
        }

        public static T GetWithId(DataIdReference<T> reference)
        {
            return reference.Def;
        }
    }
}
