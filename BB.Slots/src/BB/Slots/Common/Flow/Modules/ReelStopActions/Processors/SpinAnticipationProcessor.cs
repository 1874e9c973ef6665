/*
 * Builds SpinAnticipationData from a spin result. It takes anticipation from the first
 * SpinFrameModel frame and falls back to the anticipation action when the frame's value is null or
 * empty.
 */
namespace BB.Slots.Common.Flow.Modules.ReelStopActions.Processors
{
	using BB.Slots.Common.Flow.Modules.Common.Processors;
	using BB.Slots.Common.Networking.Models;
	using BB.Slots.Common.Networking.Models.SpinResult;
	using BB.Slots.Common.Flow.Modules.ReelStopActions.Data;
	using BB.Utils;
	using BB.Slots.Common.Flow.Modules.Common.Data;

	public class SpinAnticipationProcessor : IFlowProcessor
	{
		public IFlowProcessorData ProcessData(SpinResultModel data)
		{
			var frame = data.Frames.GetFirstOfTypeOrDefault<SpinFrameModel>();

			if (frame != null)
			{
				var reelHoldData = frame.Anticipation;

				// The fallback is used only when a frame exists; with no SpinFrameModel frame, the
				// empty data instance is returned.
				if (reelHoldData.IsNullOrEmpty() && data.Actions.HasAnticipationAction)
					reelHoldData = data.Actions.AnticipationAction.Anticipation;

				if (!reelHoldData.IsNullOrEmpty())
				{
					return new SpinAnticipationData(reelHoldData);
				}
			}

			return EmptyFlowProcessorData.Instance;
		}
	}
}
