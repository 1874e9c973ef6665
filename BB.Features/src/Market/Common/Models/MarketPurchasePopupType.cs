/*
 * Chooses between the basic and the special market purchase popup.
 */
namespace BB.Features.Market.Common.Models
{
    internal enum MarketPurchasePopupType
    {
        Basic,
        Special
    }
}
