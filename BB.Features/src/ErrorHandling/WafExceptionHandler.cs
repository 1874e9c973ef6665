/*
 * Checks a raw server response for a WAF rejection and, when one is found, reports it and closes
 * the session for a reconnect. Parsing runs on a background thread. If the payload's response_code
 * is -21, the error handler gets ReconnectOnWafRejected with the raw response as its message, and
 * a player message including the support id is built. The CloseSession event is then raised
 * through the thread environment with reason Reconnect and error code 6300.
 */
using System.Threading;
using ApiCommunication.Network;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Common.Model;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Session;
using BB.Utils;
using Core.Utils;
using Monosyne.Threading;

namespace BB.Features.ErrorHandling
{
    public class WafExceptionHandler : IWafExceptionHandler
    {
        private readonly IDtoFormatter _dtoFormatter;
        private readonly IErrorHandler _errorHandler;
        private readonly ISessionEventAggregator _eventAggregator;
        private readonly IThreadEnvironment _threadEnvironment;

        public WafExceptionHandler(
            IDtoFormatter dtoFormatter,
            IErrorHandler errorHandler,
            ISessionEventAggregator eventAggregator,
            IThreadEnvironment threadEnvironment)
        {
            _dtoFormatter = dtoFormatter;
            _errorHandler = errorHandler;
            _eventAggregator = eventAggregator;
            _threadEnvironment = threadEnvironment;
        }

        public async void Handle(string response)
        {
            // Null or empty responses are ignored.
            if (!response.IsNullOrEmpty())
            {
                await AsyncOps.TryOnBackgroundThread(() =>
                {
                    var serverResponse = (ServerResponse<string>) _dtoFormatter.Deserialize(typeof(ServerResponse<string>), response);

                    // A response without a payload, or with any other response_code, is ignored
                    // too.
                    if (!(serverResponse.payload is null) && serverResponse.payload.response_code == -21)
                    {
                        _errorHandler.Handle(new ReportableError(Errors.ReconnectOnWafRejected, response));

                        string errorMessage = WafUtils.GetWafErrorMessage(response);

                        // The event is raised through MarshalAsync, not directly from the
                        // background thread.
                        _threadEnvironment.MarshalAsync(() =>
                        {
                            _eventAggregator.CloseSession.Raise(new Reason(CloseSessionReason.Reconnect, WafUtils.WafMaintenanceExceptionMessage, LoginData.Irrelevant, errorMessage)
                                .WithErrorCode(6300)
                            );
                        });
                    }
                }, CancellationToken.None).ConfigureAwait(false);
            }
        }
    }
}
