/*
 * Behavior kinds a market offer can carry, used when an offer view locks.
 */
namespace BB.Features.Market.Common.Models.Behaviors
{
    internal enum MarketBehaviorType
    {
        Elite,
        PrePurchase,
        Limited,
        Replaced
    }
}
