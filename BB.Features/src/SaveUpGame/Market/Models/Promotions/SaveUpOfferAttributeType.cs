/*
 * Offer attribute kinds, with explicit values from 0 to 3.
 */
namespace BB.Features.SaveUpGame.Market.Models.Promotions
{
	enum SaveUpOfferAttributeType
	{
		Limited = 0,
		Elite = 1,
		LockedByPrePurchase = 2,
		Replaced = 3,
	}
}
