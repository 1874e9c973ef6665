/*
 * Reports errors to every registered reporter without making the caller wait. Handle starts
 * HandleInternalAsync and returns. For error codes listed in ErrorsWithLogSending, that step first
 * runs the silent log-send command and stores its result in the error's DeviceLogInfo. It then
 * passes the same error object to each reporter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Logging;
using Core;
using Core.Utils;
using XLog;

namespace BB.Features.ErrorHandling
{
    public class SilentErrorHandler : ISilentErrorHandler
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("SilentErrorHandler");
        private readonly IEnumerable<IErrorReporter> _reporters;
        private readonly ISilentSendLogsCommand _silentSendLogsCommand;
        private readonly IErrorReporterSettings _errorReporterSettings;

        public SilentErrorHandler(IEnumerable<IErrorReporter> reporters, ISilentSendLogsCommand silentSendLogsCommand, IErrorReporterSettings errorReporterSettings)
        {
            _reporters = reporters;
            _silentSendLogsCommand = silentSendLogsCommand;
            _errorReporterSettings = errorReporterSettings;
        }

        public void Handle(ReportableError error)
        {
            HandleInternalAsync(error, CancellationToken.None).ConfigureAwait(false);
        }

        protected async Task HandleInternalAsync(ReportableError error, CancellationToken token)
        {
            // This must finish before Report so the reports built from the error include
            // DeviceLogInfo.
            await AdjustDeviceLogIfRequiredAsync(error, token);
            Report(error);
        }

        private void Report(ReportableError error)
        {
            Log.Info($"Handle |ERROR| Code: {error.ErrorCode}, Message: {error.Message}");
            foreach (IErrorReporter reporter in _reporters)
            {
                // Reporters run concurrently and are not awaited. AvoidUnobserved is applied to
                // each returned task.
                reporter.ReportAsync(error).AvoidUnobserved();
            }
        }
        
        private async Task AdjustDeviceLogIfRequiredAsync(ReportableError error, CancellationToken token)
        {
            // With the default settings the list is empty, so no logs are sent.
            if (_errorReporterSettings.ErrorsWithLogSending.Contains(error.ErrorCode))
            {
                OperationResult<string> logResult = await _silentSendLogsCommand.ExecuteAsync(token);
                // A log send that does not complete is recorded as "Log sending failed" instead of
                // a result.
                error.DeviceLogInfo = logResult.IsCompleted ? logResult.Result : "Log sending failed";
            }
        }
    }
}
