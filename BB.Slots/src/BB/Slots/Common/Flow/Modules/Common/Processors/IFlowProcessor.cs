/*
 * Turns a spin result model into flow processor data.
 */
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.Common.Processors
{
	public interface IFlowProcessor
	{
		IFlowProcessorData ProcessData(SpinResultModel data);
	}
}
