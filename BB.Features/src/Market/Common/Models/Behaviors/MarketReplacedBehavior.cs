/*
 * Replaced behavior holding the hidden offers whose reward views MarketOfferModel.OfferRewardViews
 * appends after the offer's own. It inherits the base IsLocked and never reports locked.
 */
namespace BB.Features.Market.Common.Models.Behaviors
{
    internal class MarketReplacedBehavior : MarketBehaviorBase
    {
        public readonly MarketHiddenOfferModel[] HiddenOffers;

        public MarketReplacedBehavior(MarketHiddenOfferModel[] hiddenOffers)
            : base(MarketBehaviorType.Replaced)
        {
            HiddenOffers = hiddenOffers;
        }
    }
}
