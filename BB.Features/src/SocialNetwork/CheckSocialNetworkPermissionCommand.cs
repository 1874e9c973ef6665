/*
 * Checks and requests social-network permissions, and after a grant refreshes the OAuth token and
 * then pushes the new permission set through the permissions API. RequestAsync runs the native
 * request inside a network execution strategy whose filters handle NoPermission, Disabled, auth
 * and no-response failures. It treats every outcome other than a completed true result as a
 * refusal. The refresh after a grant runs in a second strategy that ignores AppException, so it
 * never changes the returned answer. CheckAndRequestIfNoAsync chains the two public steps so the
 * prompt appears only when the check returns false.
 */
using BB.Features.ErrorHandling;
using BB.Features.SocialNetwork.Communication;
using BB.Features.UpdateAcessToken;
using BB.Logging;
using BB.SocialNetwork;
using Core;
using Telrania.Http.Exceptions;
using Core.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;
using XLog;

namespace BB.Features.SocialNetwork
{
    public class CheckSocialNetworkPermissionCommand : ICheckSocialNetworkPermissionCommand
    {
        private readonly ISocialNetwork _socialNetwork;
        private readonly IUpdatePermissionsApi _updatePermissionsApi;
        private readonly IOAuthUpdateCommand _oAuthUpdateCommand;
        /// <summary>
        /// Invoked separately for the request and for the update after a grant, so each filter
        /// chain is configured on its own builder call.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(CheckSocialNetworkPermissionCommand));

        public CheckSocialNetworkPermissionCommand(
            ISocialNetwork socialNetwork,
            IUpdatePermissionsApi updatePermissionsApi,
            IOAuthUpdateCommand oAuthUpdateCommand,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory)
        {
            _socialNetwork = socialNetwork;
            _updatePermissionsApi = updatePermissionsApi;
            _oAuthUpdateCommand = oAuthUpdateCommand;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
        }

        public Task<bool> CheckAsync(SocialNetworkPermission permission)
        {
            return _socialNetwork.HasPermissionAsync(permission);
        }

        public async Task<bool> RequestAsync(SocialNetworkPermission permission, SocialNetworkPermissionRequestSource source)
        {
            Log.Info(LogCategory.Social, $"Asking {permission} permission...");

            // The chained filters decide how NoPermission, Disabled, auth and no-response failures
            // end; only the final result's completion and value are inspected below.
            var result = await _executionStrategyBuilderFactory()
                 .ExecuteIf<SocialNetworkException>(_ => TaskUtils.CompletedTask, e => e.ErrorType == SocialErrorType.NoPermission)
                 .IgnoreIf<SocialNetworkException>(e => e.ErrorType == SocialErrorType.Disabled)
                 .CancelIfSocialNetworkAuthException()
                 .IgnoreIf<NoResponseException>()
                 .Build<bool>()
                 .ExecuteAsync(() => _socialNetwork.RequestPermissionAsync(source, new[] { permission }), CancellationToken.None);

            // Any outcome except a completed run returning true is logged and returned as
            // declined, so a completed false and an uncompleted result give the same answer.
            bool granted = result.IsCompleted && result.Result;
            Log.Info(LogCategory.Social, $"User {(granted ? "accepted" : "declined")} permission {permission}");

            if (granted)
            {
                // This update is best effort: AppException is ignored and the strategy's result is
                // never read, so granted is returned whatever the server update did.
                await _executionStrategyBuilderFactory()
                    .IgnoreIf<AppException>()
                    .Build()
                    .ExecuteAsync(UpdatePermissionsAsync, CancellationToken.None);
            }

            return granted;
        }

        public async Task<bool> CheckAndRequestIfNoAsync(SocialNetworkPermission permission, SocialNetworkPermissionRequestSource source)
        {
            bool hasPermission = await CheckAsync(permission);
            if (hasPermission)
            {
                return true;
            }

            return await RequestAsync(permission, source);
        }

        /// <summary>
        /// The token refresh is awaited to completion before the permissions update, and since
        /// ForceUpdateOAuthTokenAsync only logs and returns on problems, the update still runs when
        /// the refresh is skipped or fails.
        /// </summary>
        private async Task UpdatePermissionsAsync()
        {
            await ForceUpdateOAuthTokenAsync();
            await _updatePermissionsApi.UpdateAsync();
        }

        /// <summary>
        /// Returns early without error when there is no user, the user has limited access, or the
        /// token is null; a refresh that does not complete is only logged.
        /// </summary>
        private async Task ForceUpdateOAuthTokenAsync()
        {
            var user = await _socialNetwork.GetMeAsync();
            if (user == null)
            {
                Log.Warn("User not found.");
                return;
            }

            if (user.IsLimitedAccess)
            {
                return;
            }

            var token = user.AccessToken;
            if (token == null)
            {
                Log.Warn("OAuth token not found.");
                return;
            }

            var result = await _oAuthUpdateCommand.ExecuteAsync(token);
            if (!result.IsCompleted)
            {
                Log.Warn("Failed to update the OAuth token.");
            }
        }
    }
}
