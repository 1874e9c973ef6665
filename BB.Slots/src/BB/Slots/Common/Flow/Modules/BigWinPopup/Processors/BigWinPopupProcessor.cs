/*
 * Turns a spin result into BigWinPopupData when it contains a big win popup action, copying the
 * action's type and coins won.
 */
using BB.Slots.Common.Flow.Modules.BigWinPopup.Data;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.BigWinPopup.Processors
{
    public class BigWinPopupProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            if (data.Actions.HasBigWinPopupAction)
            {
                var bigWinPopupActionModel = data.Actions.BigWinPopupAction;

                return new BigWinPopupData(bigWinPopupActionModel.BigWinPopup.Type, bigWinPopupActionModel.BigWinPopup.CoinsWon);
            }

            // A spin without the action yields the shared empty data instance, not null.
            return EmptyFlowProcessorData.Instance;
        }
    }
}
