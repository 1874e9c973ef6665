/*
 * Turns a spin result's big win wheels popup action into start data, copying the type and coins
 * won, and returns empty data when no such action exists.
 */
using BB.Slots.Common.Flow.Modules.BigWinWheels.Data;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.BigWinWheels.Processors
{
    public class BigWinWheelsStartProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            // The flag is checked before the action is read, so the popup fields are only accessed
            // when the action is present.
            if (data.Actions.HasBigWinWheelsPopupAction)
            {
                var sourceData = data.Actions.BigWinWheelsPopupAction;
                return new BigWinWheelsStartData(sourceData.BigWinWheelsPopup.Type, sourceData.BigWinWheelsPopup.CoinsWon);
            }
            return EmptyFlowProcessorData.Instance;
        }
    }
}
