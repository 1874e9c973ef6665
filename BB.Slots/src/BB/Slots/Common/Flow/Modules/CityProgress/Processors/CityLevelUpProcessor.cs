/*
 * Builds CityLevelUpData from a spin result only when the first SpinFrameModel frame reports city
 * progress and the actions include a progression rewards action. It pairs that frame's city level
 * with the rewards; otherwise it returns the shared empty data instance.
 */
namespace BB.Slots.Common.Flow.Modules.CityProgress.Processors
{
    using BB.Slots.Common.Flow.Modules.CityProgress.Data;
    using BB.Slots.Common.Flow.Modules.Common.Data;
    using BB.Slots.Common.Flow.Modules.Common.Processors;
    using BB.Slots.Common.Networking.Models.SpinResult;

    public class CityLevelUpProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            var frame = data.Frames.GetFirstOfTypeOrDefault<SpinFrameModel>();
            return frame is not null && frame.HasCityProgress && data.Actions.HasProgressionRewardsAction ? 
                new CityLevelUpData(frame.CityProgress.Level, data.Actions.ProgressionRewardsAction.ProgressionRewards) : 
                EmptyFlowProcessorData.Instance;
        }
    }
}
