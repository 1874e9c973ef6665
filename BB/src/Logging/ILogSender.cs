/*
 * Sends a list of log byte arrays with a description; the result is an OperationResult carrying a
 * string.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Logging
{
    public interface ILogSender
    {
        Task<OperationResult<string>> SendAsync(IReadOnlyList<byte[]> logs, string description, CancellationToken cancellationToken);
    }
}
