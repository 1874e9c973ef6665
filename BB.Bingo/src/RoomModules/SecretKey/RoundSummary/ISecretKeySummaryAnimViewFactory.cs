/*
 * Declares a public factory that asynchronously builds the summary animation view, returns it
 * inside an OperationResult and accepts a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.SecretKey.RoundSummary.Views;
using Core;

namespace BB.Bingo.RoomModules.SecretKey.RoundSummary
{
    public interface ISecretKeySummaryAnimViewFactory
    {
        Task<OperationResult<ISecretKeySummaryAnimView>> CreateAsync(CancellationToken cancellationToken);
    }
}
