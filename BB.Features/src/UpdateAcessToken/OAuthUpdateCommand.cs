/*
 * Sends an access token to the user API through a freshly built network execution strategy and
 * returns the wrapped operation result.
 */
namespace BB.Features.UpdateAcessToken
{
    using System;
    using System.Threading;
    using ErrorHandling;
    using JetBrains.Annotations;
    using Communication.User;
    using Communication.User.Model;


    public class OAuthUpdateCommand : IOAuthUpdateCommand
    {
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IUserApi                               _userApi;

        public OAuthUpdateCommand(IUserApi userApi, Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory)
        {
            _userApi = userApi;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
        }

        public System.Threading.Tasks.Task<Core.OperationResult<OAuthUpdateResponse>> ExecuteAsync(
            [NotNull] string acessToken)
        {
            // A new builder comes from the factory on every call, so each execution gets its own
            // strategy, built for the OAuthUpdateResponse result type.
            var resiliencyStrategy = _networkExecutionStrategyBuilderFactory()
                                         .IgnoreIfRecoverableException(508, null)
                                         .Build<OAuthUpdateResponse>();

            // The API call is passed as a lambda, so the strategy decides when to invoke it. The
            // token is captured by that lambda. CancellationToken.None means the caller cannot
            // cancel the call.
            return resiliencyStrategy.ExecuteAsync(() => _userApi.UpdateOAuthAsync(acessToken), CancellationToken.None);
        }
    }
}
