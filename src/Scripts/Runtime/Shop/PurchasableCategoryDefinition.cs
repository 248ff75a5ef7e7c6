/*
 * Asset type for a shop category that groups PurchasableDefinition entries through the generic
 * group base and supplies an icon set in the inspector.
 */
using RenvaVo.SydaRix.Code.Runtime.Utilities.DataDefinition;
using UnityEngine;

namespace _Project.Scripts.Runtime.Shop
{
    [CreateAssetMenu(fileName = "(PurchasableCategory)", menuName = "Configs/Purchasable/PurchasableCategory")]
    public sealed class PurchasableCategoryDefinition : 
        GroupDefinition<PurchasableCategoryDefinition, PurchasableDefinition>
    {
	    [SerializeField] 
		private Sprite _icon;
	    
	    public override Sprite Icon => _icon;
    }
}
