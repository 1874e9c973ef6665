/*
 * Sends the client-initiated instrumentation request. It takes only a cancellation token and
 * returns a ClientInitiateInstrumentationResponse.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication.ClientInitiateInstrumentation.Model;

namespace BB.Features.Communication.ClientInitiateInstrumentation
{
    public interface IClientInitiateInstrumentationApi
    {
        Task<ClientInitiateInstrumentationResponse> InstrumentateAsync(CancellationToken token);
    }
}
