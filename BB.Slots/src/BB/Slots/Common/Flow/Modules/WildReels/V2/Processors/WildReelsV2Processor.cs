/*
 * Builds WildReelsV2Data from a spin result. It prefers the first WildReelsFrameModel's
 * WildCellGroups and falls back to the first AnimatingReelsFrameModel's CellGroups. A null list
 * becomes empty, and with neither frame the shared empty data is returned.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.WildReels.V2.Data;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.WildReels.V2.Processors
{
	public class WildReelsV2Processor : IFlowProcessor
	{
		public IFlowProcessorData ProcessData(SpinResultModel data)
		{
			var wildReelsFrame = data.Frames.GetFirstOfTypeOrDefault<WildReelsFrameModel>();
			if (wildReelsFrame != null)
				return new WildReelsV2Data(wildReelsFrame.WildCellGroups ?? Core.Utils.Array<int>.Empty);
			
			// Only reached when no WildReelsFrameModel frame exists, so a wild frame always takes
			// priority.
			var animatingReelsFrame = data.Frames.GetFirstOfTypeOrDefault<AnimatingReelsFrameModel>();
			if (animatingReelsFrame != null)
				return new WildReelsV2Data(animatingReelsFrame.CellGroups ?? Core.Utils.Array<int>.Empty);
			
			return EmptyFlowProcessorData.Instance;
		}
	}
}
