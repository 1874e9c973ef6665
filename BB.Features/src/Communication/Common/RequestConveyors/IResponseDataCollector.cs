/*
 * Collects data from a response of any class type according to the settings flags, with an
 * optional RPC method name.
 */
using System.Threading.Tasks;

namespace BB.Features.Communication.Common.RequestConveyors
{
    public interface IResponseDataCollector
    {
        Task CollectAsync<T>(T response, ResponseDataCollectorSettings settings, string rpcMethod = null) where T : class;
    }
}
