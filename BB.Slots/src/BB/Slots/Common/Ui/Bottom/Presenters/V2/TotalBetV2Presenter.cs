/*
 * Gives TotalBetPresenterBase the V2 total-bet text node and the betting manager; the base holds
 * all behaviour, and nothing is added here.
 */
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Ui.Bottom.Presenters.Common;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V2
{
    internal class TotalBetV2Presenter : TotalBetPresenterBase
    {
        public TotalBetV2Presenter(
            AbstractTextRendererNode totalBetText,
            IBettingManager bettingManager)
            : base(totalBetText, bettingManager)
        {
            
        }
    }
}
