/*
 * Pre-purchase behavior whose lock state is fixed at construction. It also records
 * LockedByOfferNumber and LocksOffer; LocksOffer is false unless it is passed in.
 */
namespace BB.Features.Market.Common.Models.Behaviors
{
    internal class MarketPrePurchaseBehavior : MarketBehaviorBase
    {
        public readonly int LockedByOfferNumber;
        public readonly bool LocksOffer;

        private readonly bool _isLocked;

        public MarketPrePurchaseBehavior(bool isLocked, int lockedByOfferNumber, bool locksOffer = false)
            : base(MarketBehaviorType.PrePurchase)
        {
            _isLocked = isLocked;
            LockedByOfferNumber = lockedByOfferNumber;
            LocksOffer = locksOffer;
        }

        public override bool IsLocked
        {
            get { return _isLocked; }
        }
    }
}
