/*
 * Returns an access token for application updates. It reuses the token held in the repository and
 * otherwise requests one from the API, through a network strategy that shows an error popup for
 * recoverable failures. A token from a completed request is stored back in the repository, so
 * later calls that share that repository instance skip the network.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.ErrorHandling;
using Core;

namespace BB.Features.ApplicationUpdate.Commands
{
    internal sealed class GetApplicationUpdateAccessTokenCommand : IGetApplicationUpdateAccessTokenCommand
    {
        private readonly IApplicationUpdateAccessTokenApi _updateAccessTokenApi;
        private readonly INetworkExecutionStrategyBuilder _strategyBuilder;
        private readonly IApplicationUpdateAccessTokenRepository _updateAccessTokenRepository;
        private readonly GameSession _gameSession;
        private readonly ServerSession _serverSession;

        public GetApplicationUpdateAccessTokenCommand( IApplicationUpdateAccessTokenApi updateAccessTokenApi,
                                                       INetworkExecutionStrategyBuilder strategyBuilder,
                                                       IApplicationUpdateAccessTokenRepository updateAccessTokenRepository,
                                                       GameSession gameSession,
                                                       ServerSession serverSession )
        {
            _updateAccessTokenApi = updateAccessTokenApi;
            _strategyBuilder = strategyBuilder;
            _updateAccessTokenRepository = updateAccessTokenRepository;
            _gameSession = gameSession;
            _serverSession = serverSession;
        }

        public async Task< IOperationResult< string > > GetTokenAsync( IViewContext viewContext, CancellationToken cancellationToken )
        {
            // Any non-empty cached token is returned as is. Null or empty counts as no token, so a
            // null or empty token from the API leads to a new request on the next call.
            if ( !string.IsNullOrEmpty( _updateAccessTokenRepository.AccessToken ) )
            {
                return new OperationResult< string >( _updateAccessTokenRepository.AccessToken );
            }
            
            var strategy = _strategyBuilder.ShowErrorPopupIfRecoverableException( Errors.ApplicationUpdateTokenRequestError, viewContext, cancellationToken )
                                           .Build< string >();
            // The user and session ids are read once here, before the await, so the request uses
            // the values current at call time.
            var userId = _gameSession.UserProfile.UserId;
            var sessionId = _serverSession.SessionId;
            
            var operation = await strategy.ExecuteAsync( () => _updateAccessTokenApi.GetAccessTokenAsync( userId, sessionId ), cancellationToken );
            // Only completed results are cached. A cancelled or failed operation is returned
            // unchanged and leaves the repository alone, so the next call tries the request again.
            if ( operation.IsCompleted )
            {
                _updateAccessTokenRepository.AccessToken = operation.Result;
            }
            
            return operation;
        }
    }
}
