/*
 * Tries to place offer views into a market view and returns a bool for whether it did.
 */
using BB.Features.Market.Common.Resources.Views;

namespace BB.Features.Market.Presenters.Commands
{
    internal interface IArrangeMarketOffersStrategy
    {
        bool TryArrange(IMarketView marketView, IMarketOfferView[] offerViews);
    }
}
