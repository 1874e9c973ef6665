/*
 * Elite behavior that reports locked while elite is inactive. IsEliteActive can be set after
 * construction, so its lock state can change.
 */
namespace BB.Features.Market.Common.Models.Behaviors
{
    internal class MarketEliteBehavior : MarketBehaviorBase
    {
        public MarketEliteBehavior(bool isEliteActive)
            : base(MarketBehaviorType.Elite)
        {
            IsEliteActive = isEliteActive;
        }

        public override bool IsLocked
        {
            get { return !IsEliteActive; }
        }

        public bool IsEliteActive { private get; set; }
    }
}
