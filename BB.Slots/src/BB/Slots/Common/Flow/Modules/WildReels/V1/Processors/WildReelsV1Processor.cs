/*
 * Turns a spin result into V1 wild-reel data. The first WildReelsSpinFrameModel frame gives a
 * WildReelsV1Data with its cell groups, and a null list becomes empty. With no such frame, the
 * shared empty data is returned.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.WildReels.V1.Data;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.WildReels.V1.Processors
{
	public class WildReelsV1Processor : IFlowProcessor
	{
		public IFlowProcessorData ProcessData(SpinResultModel data)
		{
			var wildReelsFrame = data.Frames.GetFirstOfTypeOrDefault<WildReelsSpinFrameModel>();
			if (wildReelsFrame != null)
				return new WildReelsV1Data(wildReelsFrame.WildCellGroups ?? Core.Utils.Array<int>.Empty);
			return EmptyFlowProcessorData.Instance;
		}
	}
}
