/*
 * Benefit badge shown on a pack, holding an amount and a badge template id. Its promo type is
 * always Benefit.
 */
using BB.Features.PickPack.Communication.Dtos.GetData.Pack;

namespace BB.Features.PickPack.Communication.Models.Pack
{
	internal class BenefitBadgePackElementModel : PackElementModel
	{
		public readonly int Amount;
		public readonly int BadgeTemplateId;

		public BenefitBadgePackElementModel(int amount, int badgeTemplateId) : base(PackPromoType.Benefit)
		{
			Amount = amount;
			BadgeTemplateId = badgeTemplateId;
		}
	}
}
