/*
 * Shows tradability with three node states: "available" or "unavailable" chosen by SetTradable
 * from a boolean, and "no_gifting" set only by an explicit SetNoGiftingState call.
 */
using BB.Features.Chef.Common.Indicators.Base;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Common.Indicators
{
    public class TradingIndicator : StateIndicatorBase
    {
        private const string StateAvailable = "available";
        private const string StateUnavailable = "unavailable";
        private const string StateNoGifting = "no_gifting";

        public TradingIndicator(AbstractNode rootNode, string nodeId) : base(rootNode, nodeId)
        {
        }

        public void SetTradable(bool tradable)
        {
            SetState(tradable ? StateAvailable : StateUnavailable);
        }

        public void SetNoGiftingState()
        {
            SetState(StateNoGifting);
        }
    }
}
