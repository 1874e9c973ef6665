/*
 * Extracts the city progress of the first SpinFrameModel frame in a spin result as
 * CityProgressData. It returns the shared empty data instance when there is no such frame or the
 * frame has no city progress.
 */
namespace BB.Slots.Common.Flow.Modules.CityProgress.Processors
{
    using BB.Slots.Common.Flow.Modules.CityProgress.Data;
    using BB.Slots.Common.Flow.Modules.Common.Data;
    using BB.Slots.Common.Flow.Modules.Common.Processors;
    using BB.Slots.Common.Networking.Models.SpinResult;

    public class CityProgressProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            var frame = data.Frames.GetFirstOfTypeOrDefault<SpinFrameModel>();
            return frame is not null && frame.HasCityProgress ?
                new CityProgressData(frame.CityProgress) :
                EmptyFlowProcessorData.Instance;
        }
    }
}
