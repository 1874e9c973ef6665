/*
 * Turns a gateway result code into an action. The two expiry codes publish an event and then
 * refresh the session token. The multi-tab code and any unrecognised code throw, and a missing
 * code is reported back without any action.
 */
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Features.ErrorHandling;
using BB.Features.UserService.Login.Command;
using EventStream;

namespace BB.Features.Zuul.Gateway;

public class GatewayErrorProcessor : IGatewayErrorProcessor
{
    private readonly IRefreshSessionTokenCommand _refreshSessionTokenCommand;
    private readonly IErrorHandler _errorHandler;
    private readonly IEventStream _eventStream;

    public GatewayErrorProcessor(
        IRefreshSessionTokenCommand refreshSessionTokenCommand,
        IErrorHandler errorHandler,
        IEventStream eventStream)
    {
        _refreshSessionTokenCommand = refreshSessionTokenCommand;
        _errorHandler = errorHandler;
        _eventStream = eventStream;
    }
    
    public async Task<GatewayProcessingResult> ProcessGatewayErrorAsync(long? errorCode, string sessionToken, string requestUrl)
    {
        // A null code means the gateway body carried no result code; nothing is refreshed.
        if (!errorCode.HasValue)
        {
            return GatewayProcessingResult.ResponsePassedWithNoInfoFromGateway;
        }

        switch (errorCode)
        {
            case GatewayErrors.SessionTokenExpiredCode:
                // SendAsync is not awaited, so the refresh below starts without waiting for the
                // event. A failure in sending does not stop the refresh.
                _eventStream.SendAsync(GeneratedEvents.GATEWAY_SESSION_TOKEN_EXPIRED());
                break;
            case GatewayErrors.UserSessionExpiredCode:
                _eventStream.SendAsync(GeneratedEvents.GATEWAY_SESSION_EXPIRED());
                break;
            case GatewayErrors.MultiTabsCode:
                // This path throws without refreshing, so callers get this exception instead of a
                // processing result.
                throw new ApiResponseException(requestUrl, 431, $"Multisession on gateway");
            default:
                var errorMessage = $"Gateway returned unhandled error: errorCode={errorCode}";
                // The unknown code is both reported through the error handler and thrown, so it is
                // reported even if a caller catches the BadResponseException.
                _errorHandler.Handle(new ErrorHandling.ErrorReporter.ReportableError(109150, errorMessage));
                throw new BadResponseException(errorMessage);
        }

        // Refresh receives the token sent with the failed request. Only the two expiry cases reach
        // this line, so TokenRefreshed means one of them was seen and the refresh completed
        // without throwing.
        await _refreshSessionTokenCommand.RefreshAsync(sessionToken);
        return GatewayProcessingResult.TokenRefreshed;
    }
}
