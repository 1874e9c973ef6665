/*
 * Turns a spin result into restore data when its frames contain a big win wheels frame, and into
 * empty data otherwise.
 */
using BB.Slots.Common.Flow.Modules.BigWinWheels.Data;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.BigWinWheels.Processors
{
    public class BigWinWheelsRestoreProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            // Only the first wheels frame is used; any later ones are ignored.
            var wheelsFrame = data.Frames.GetFirstOfTypeOrDefault<BigWinWheelsFrameModel>();
            if (wheelsFrame != null)
            {
                return new BigWinWheelsRestoreData(wheelsFrame);
            }

            return EmptyFlowProcessorData.Instance;
        }
    }
}
