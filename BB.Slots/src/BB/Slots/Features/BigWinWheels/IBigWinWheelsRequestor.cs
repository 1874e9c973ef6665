/*
 * Contract for the three big win wheels requests, connect, respin and complete, each returning a
 * spin result model wrapped in an operation result.
 */
using System.Threading.Tasks;
using BB.Slots.Common.Networking.Models.SpinResult;
using Core;

namespace BB.Slots.Features.BigWinWheels
{
    internal interface IBigWinWheelsRequestor
    {
        Task<OperationResult<SpinResultModel>> ConnectAsync();
        Task<OperationResult<SpinResultModel>> RespinAsync();
        Task<OperationResult<SpinResultModel>> CompleteAsync();
    }
}
