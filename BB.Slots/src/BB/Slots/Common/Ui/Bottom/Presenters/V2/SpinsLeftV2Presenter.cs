/*
 * Gives SpinsLeftPresenterBase the V2 spins-left text node and the slot state provider; all
 * behaviour comes from the base.
 */
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Bottom.Presenters.Common;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V2
{
    internal class SpinsLeftV2Presenter : SpinsLeftPresenterBase
    {
        public SpinsLeftV2Presenter(AbstractTextRendererNode spinsLeftText, ISlotStateProvider slotStateProvider)
            : base(spinsLeftText, slotStateProvider)
        {
        }
    }
}
