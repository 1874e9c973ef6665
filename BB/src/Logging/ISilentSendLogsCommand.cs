/*
 * Sends logs without a view context, taking only a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;


namespace BB.Logging
{
    public interface ISilentSendLogsCommand
    {
        Task<OperationResult<string>> ExecuteAsync(CancellationToken cancellationToken);
    }
}
