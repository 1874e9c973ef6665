/*
 * Base for offer behaviors. Each behavior carries a fixed type tag and reports not locked unless a
 * subclass overrides IsLocked.
 */
namespace BB.Features.Market.Common.Models.Behaviors
{
    internal abstract class MarketBehaviorBase
    {
        public readonly MarketBehaviorType Type;

        protected MarketBehaviorBase(MarketBehaviorType type)
        {
            Type = type;
        }

        public virtual bool IsLocked
        {
            get { return false; }
        }
    }
}
