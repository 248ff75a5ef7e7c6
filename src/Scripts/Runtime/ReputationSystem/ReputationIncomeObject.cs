/*
 * Serializable entry that pairs a reference to an item definition with the income and reputation
 * data for it. The properties' backing fields are serialized, so they can be set in the inspector
 * while staying read-only to code.
 */
using System;
using RenvaVo;
using RenvaVo.InventorySystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.ReputationSystem
{
    [Serializable]
    public record ReputationIncomeObject
    {
        [field:System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "<Pending>")] [field:UnityEngine.SerializeField]
        [field:DataReferenceDetails(HasAssetReference = true, HasNullElement = false)]
        public DataIdReference<ItemDefinition> Definition { get; private set; }

        [field:System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "<Pending>")][field:UnityEngine.SerializeField]
        public ReputationIncomeObjectData Data { get; private set; }
    }
}
