/*
 * Purchase popup kinds: Basic is 0 and Special is 1.
 */
namespace BB.Features.SaveUpGame.Market.Models
{
	enum PurchasePopupType
	{
		Basic = 0,
		Special = 1,
	}
}
