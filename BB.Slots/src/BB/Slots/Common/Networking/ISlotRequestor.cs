/*
 * Produces the flow processor data list for a spin, either by requesting a spin or by processing a
 * given spin result model. Each result is wrapped in an OperationResult and can be cancelled by
 * token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using Core;

namespace BB.Slots.Common.Networking
{
    public interface ISlotRequestor
    {
        Task<OperationResult<IReadOnlyList<IFlowProcessorData>>> RequestSpinAsync(CancellationToken token);
        Task<OperationResult<IReadOnlyList<IFlowProcessorData>>> ProcessExternalSpinResultAsync(
            Models.SpinResult.SpinResultModel model, CancellationToken token);
    }
}
