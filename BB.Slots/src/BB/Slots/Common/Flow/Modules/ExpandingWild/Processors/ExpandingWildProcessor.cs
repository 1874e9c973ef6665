/*
 * Turns a spin result into expanding-wild data. It takes the first expanding-wild frame and wraps
 * its wild reels, or returns the shared empty data.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Data;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Utils;

namespace BB.Slots.Common.Flow.Modules.ExpandingWild.Processors
{
	internal class ExpandingWildProcessor : IFlowProcessor
	{
		public IFlowProcessorData ProcessData(SpinResultModel data)
		{
			ExpandingWildFrameModel firstOfTypeOrDefault = Utils.GetFirstOfTypeOrDefault<ExpandingWildFrameModel>(data.Frames);
			// A missing frame and an empty reel list both mean nothing expands this spin.
			if (firstOfTypeOrDefault != null && !firstOfTypeOrDefault.WildReels.IsNullOrEmpty())
			{
				return new ExpandingWildData(firstOfTypeOrDefault.WildReels);
			}
			return EmptyFlowProcessorData.Instance;
		}
	}
}
