/*
 * Sends logs straight through LogSenderFacade and returns its result, with no overlay and no
 * success or fail callbacks, unlike SendLogsCommand.
 */
using BB.Logging;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Logging
{
    public class SilentSendLogsCommand : ISilentSendLogsCommand
    {
        private readonly LogSenderFacade _logSenderFacadeFactory;

        public SilentSendLogsCommand(LogSenderFacade logSenderFacadeFactory)
        {
            _logSenderFacadeFactory = logSenderFacadeFactory;
        }

        public Task<OperationResult<string>> ExecuteAsync(CancellationToken cancellationToken) =>
            _logSenderFacadeFactory.SendAsync(cancellationToken);
    }
}
