/*
 * After the map loads, compares the client clock with the server session's creation time and
 * reports a ClientServerTimeMismatch error when they differ by more than one minute. It only
 * reports and does not change either time.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Map;

namespace BB.Features.Analytics.Time
{
    public class TimeLoggingPostLoginCommand : IPostMapLoadCommand
    {
        private static readonly TimeSpan MaxAllowedTimeDelta = TimeSpan.FromMinutes(1);

        private readonly ServerSession _serverSession;
        private readonly IErrorHandler _errorHandler;

        public TimeLoggingPostLoginCommand(ServerSession serverSession, IErrorHandler errorHandler)
        {
            _serverSession = serverSession;
            _errorHandler = errorHandler;
        }

        public Task ExecuteAsync(ControllerBase controller)
        {
            var clientTime = BB.Time.Now;
            var server = _serverSession.CreatedAt;
            var delta = clientTime - server;
            // Duration makes the check work in both directions: a client time of 12:00:30 against
            // a server time of 12:02:00 gives -1:30, whose duration of 1:30 exceeds one minute and
            // is reported; a difference of exactly one minute is not.
            if (delta.Duration() > MaxAllowedTimeDelta)
            {
                var reportableError = new ReportableError(Errors.ClientServerTimeMismatch,
                    $"The difference between the client time and the server time is too large: '{delta}'", null)
                {
                    DomainMessage = $"{delta}"
                };
                _errorHandler.Handle(reportableError);
            }

            return Task.CompletedTask;
        }
    }
}
