/*
 * The three states an offer's rewards dropdown can be in.
 */
namespace BB.Features.Market.Common.Models.Behaviors
{
    internal enum MarketOffersDropdownState
    {
        Opened,
        Locked,
        Closed
    }
}
