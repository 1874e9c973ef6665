/*
 * Turns the first NudgeFrameModel of a spin result into NudgeData that wraps its Nudges
 * dictionary. No frame, or a null or empty map, gives EmptyFlowProcessorData.Instance.
 */
namespace BB.Slots.Common.Flow.Modules.Nudge.Processors
{
	using BB.Utils;
	using Common.Data;
	using Common.Processors;
	using Data;
	using Networking.Models.SpinResult;

	public class NudgeProcessor : IFlowProcessor
	{
		public IFlowProcessorData ProcessData(SpinResultModel data)
		{
			NudgeFrameModel nudgeFrame = data.Frames.GetFirstOfTypeOrDefault<NudgeFrameModel>();
			return nudgeFrame != null && !nudgeFrame.Nudges.IsNullOrEmpty()
				       ? new NudgeData(nudgeFrame.Nudges)
				       : (IFlowProcessorData)EmptyFlowProcessorData.Instance;
		}
	}
}
