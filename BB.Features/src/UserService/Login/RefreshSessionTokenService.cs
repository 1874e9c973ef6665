/*
 * Renews the session by trading the stored refresh token for new session and refresh tokens, and
 * falls back to a full login when the service reports the refresh token as expired. RefreshAsync
 * first ignores callers whose session token is no longer current, then calls the login service. A
 * 400 reply is still parsed as a RefreshResponse so its code can be checked.
 * VerifyRefreshResponseAsync then picks one outcome by code: store the tokens, log in again, or
 * report and throw. ServerSession holds the token state that is read and written here.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using BB.ApiCommunication;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Model;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.UserService.Login.Command;
using BB.Features.UserService.Login.Model;
using BB.MonosyneExt.Utils;
using ApiCommunication.Exceptions;
using ApiCommunication.Network;
using Core;
using Telrania.Http.Exceptions;
using EventStream;
using XLog;
using static BB.ApiCommunication.Utils.DtoFormatterUtils;

namespace BB.Features.UserService.Login
{
    public class RefreshSessionTokenService : IRefreshSessionTokenService
    {
        /// <summary>
        /// Result code meaning the refresh token itself has expired; it sends the flow to a new
        /// login instead of an error.
        /// </summary>
        private const int RefreshTokenExpired = 10101;

        public RefreshSessionTokenService(ILoginServiceApi loginServiceApi, IRefreshLoginTokenApi refreshLoginTokenApi, ILoginCommand loginCommand, IClientInfo clientInfo, ServerSession serverSession, ISilentErrorHandler errorHandler, IDtoFormatter dtoFormatter, IEventStream eventStream)
        {
            _loginServiceApi = loginServiceApi;
            _refreshLoginTokenApi = refreshLoginTokenApi;
            _clientInfo = clientInfo;
            _serverSession = serverSession;
            _loginCommand = loginCommand;
            _errorHandler = errorHandler;
            _dtoFormatter = dtoFormatter;
            _eventStream = eventStream;
        }

        public async Task RefreshAsync(string currentSessionToken) 
        {
	        // A token that differs from the current one means the session was already renewed
	        // since the caller read it. Only the double-refresh event is sent, so the new session
	        // is not refreshed a second time.
	        if (currentSessionToken != _serverSession.SessionToken)
	        {
				_eventStream.SendAsync(GeneratedEvents.GATEWAY_DOUBLE_REFRESH());
		        
		        return;
	        }

	        Log.DebugFormat("Start update session and refresh tokens");

	        RefreshResponse response;

	        try
	        {
		        response = await _loginServiceApi.RefreshAsync(
			        _serverSession.RefreshToken,
			        _clientInfo.ClientType,
			        _clientInfo.ClientVersion,
			        _clientInfo.ClientLanguage,
			        _clientInfo.TimeZone,
			        _clientInfo.PlatformType,
			        _clientInfo.ContainerType,
			        _clientInfo.MarketType);
	        }
	        catch (NoResponseException e)
	        {
		        var invalidStatusCodeException = e.InnerException as InvalidStatusCodeException;

		        // The null-conditional makes any other inner exception, and any status other than
		        // 400, rethrow the original NoResponseException. For example, a 500 is rethrown,
		        // while a 400 goes on to parse its body.
		        if (invalidStatusCodeException?.StatusCode != HttpStatusCode.BadRequest)
		        {
			        throw;
		        }

		        // A 400 body can still hold a coded reply such as the expired-token code, so it is
		        // parsed and checked like a normal response.
		        response = await _dtoFormatter.DeserializeSafeAsync<RefreshResponse>(invalidStatusCodeException.HttpResponseString);

		        if (response == null)
		        {
			        // If the 400 body does not parse into a response, the original exception is
			        // rethrown instead.
			        throw;
		        }
	        }

	        await VerifyRefreshResponseAsync(response);
        }

        /// <summary>
        /// Recovery when the refresh token has expired. It reports the event, fetches a fresh login
        /// token from a separate API, then runs the login command with it to get new tokens.
        /// </summary>
        private async Task RefreshLoginAndSessionTokensAsync()
        {
			_eventStream.SendAsync(GeneratedEvents.GATEWAY_REFRESH_TOKEN_EXPIRED());
	        LoginTokenDto dto = await _refreshLoginTokenApi.RefreshLoginTokenAsync();

	        Log.DebugFormat("Getting new session and login token");

	        await _loginCommand.LoginAsync(dto.loginToken);
	        
        }

        private void UpdateServerSession(string sessionToken, string refreshToken)
        {
            _serverSession.UpdateSession(sessionToken, refreshToken);
            
            Log.DebugFormat("Session and refresh tokens updated successfully");
        }
        
        /// <summary>
        /// Decides the outcome by code. Code 0 stores both tokens; 10101 starts a new login; any
        /// other value, for example 5, is reported silently as error 109102 and then thrown as
        /// BadResponseException.
        /// </summary>
        private async Task VerifyRefreshResponseAsync(RefreshResponse refreshResponse)
        {
            if (refreshResponse.code == 0)
            {
                UpdateServerSession(refreshResponse.sessionToken, refreshResponse.refreshToken);

                return;
            }

            if (refreshResponse.code == RefreshTokenExpired)
            {
                await RefreshLoginAndSessionTokensAsync();
                return;
            }
            
			_errorHandler.Handle(new ReportableError(109102, $"Error during refresh token: error_code ={refreshResponse.code}"));

            throw new BadResponseException($"Error during refresh token: error_code={refreshResponse.code}");
        }

        private readonly IDtoFormatter _dtoFormatter;
        private readonly IEventStream _eventStream;
		private readonly ILoginServiceApi _loginServiceApi;
        private readonly IRefreshLoginTokenApi _refreshLoginTokenApi;
        private readonly IClientInfo _clientInfo;
        private readonly ILoginCommand _loginCommand;
        private readonly ServerSession _serverSession;
        private readonly ISilentErrorHandler _errorHandler;

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(RefreshSessionTokenService));
    }
}
