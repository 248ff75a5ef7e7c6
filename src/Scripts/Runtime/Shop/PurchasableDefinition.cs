/*
 * Asset type for one shop entry, a member of a PurchasableCategoryDefinition group, whose name,
 * icon, description, level requirement and buy and sell prices are set in the inspector and read
 * through properties.
 */
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.Shop
{
    [CreateAssetMenu(fileName = "(Purchasable)", menuName = "Configs/Purchasable/Purchasable")]
    public sealed class PurchasableDefinition : GroupMemberDefinition<PurchasableDefinition, PurchasableCategoryDefinition>
    {
	    [SerializeField] 
		private string _purchasableName;

	    [SerializeField] 
		[SpritePreview] 
		private Sprite _icon;
	    
	    [SerializeField]
		[Multiline]
		private string _description;

	    [SerializeField] 
		private int _levelRequirement;

	    [SerializeField] 
		private int _buyPrice;

	    [SerializeField] 
		private int _sellPrice;
	    
	    #region Properties

		public override string Name
		{
			get => _purchasableName;
			// The setter writes to the same serialized field the getter reads, so Name and the
			// inspector value stay the same.
			protected set => _purchasableName = value;
		}

		public override Sprite Icon => _icon;

		public override string Description => _description;

		public int LevelRequirement => _levelRequirement;

		public int BuyPrice => _buyPrice;

		public int SellPrice => _sellPrice;
		
		#endregion
    }
}
