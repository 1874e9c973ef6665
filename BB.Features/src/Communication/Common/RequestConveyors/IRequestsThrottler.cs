/*
 * Awaits throttling for an RPC address and hands back an IDisposable when the task completes.
 */
using System;
using System.Threading.Tasks;
using ApiCommunication.Network;

namespace BB.Features.Communication.Common.RequestConveyors
{
    public interface IRequestsThrottler
    {
        Task<IDisposable> ThrottleAsync(RpcAddress address);
    }
}
