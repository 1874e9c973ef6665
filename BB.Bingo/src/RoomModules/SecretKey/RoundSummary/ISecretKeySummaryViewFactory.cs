/*
 * Declares an internal factory that asynchronously creates the summary view, wraps it in an
 * OperationResult and accepts a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.SecretKey.RoundSummary.Views;
using Core;

namespace BB.Bingo.RoomModules.SecretKey.RoundSummary
{
    internal interface ISecretKeySummaryViewFactory
    {
        Task<OperationResult<ISecretKeySummaryView>> CreateAsync(CancellationToken cancellationToken);
    }
}
