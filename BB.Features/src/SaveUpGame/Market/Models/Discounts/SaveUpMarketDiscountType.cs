/*
 * Market discount kinds: Regular is 0 and TakeOrLeave is 1.
 */
namespace BB.Features.SaveUpGame.Market.Models.Discounts
{
	enum SaveUpMarketDiscountType
	{
		Regular = 0,
		TakeOrLeave = 1,
	}
}
