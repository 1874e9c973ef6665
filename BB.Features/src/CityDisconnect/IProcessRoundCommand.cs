/*
 * Declares an asynchronous, cancellable request that processes a round by its id within a view
 * context. The caller passes the trigger source and whether the round was forfeited. The operation
 * result wraps a uniform process-round response.
 */
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Controllers;
using BB.Features.Communication.EndRound.Model;
using Core;

namespace BB.Features.CityDisconnect
{
    public interface IProcessRoundCommand
    {
        Task<OperationResult<UniformResponse<ProcessRoundResponse>>> ExecuteAsync(
            string roundId,
            TriggerSource source,
            bool isForfeit,
            IViewContext viewContext,
            CancellationToken token);
    }
}
