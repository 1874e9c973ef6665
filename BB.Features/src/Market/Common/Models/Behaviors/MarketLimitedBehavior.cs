/*
 * Limited behavior that counts uses against a total. It is locked only when CurrentCount equals
 * TotalCount, and LeftCount is their difference: 3 of 5 gives 2 left and stays unlocked.
 */
namespace BB.Features.Market.Common.Models.Behaviors
{
    internal class MarketLimitedBehavior : MarketBehaviorBase
    {
        public readonly int CurrentCount;
        public readonly int TotalCount;

        public MarketLimitedBehavior(int currentCount, int totalCount)
            : base(MarketBehaviorType.Limited)
        {
            CurrentCount = currentCount;
            TotalCount = totalCount;
        }

        public override bool IsLocked
        {
            get { return CurrentCount == TotalCount; }
        }

        public int LeftCount
        {
            get { return TotalCount - CurrentCount; }
        }
    }
}
