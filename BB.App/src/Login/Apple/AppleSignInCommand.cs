/*
 * Runs Apple sign-in in an in-app browser dialog and turns the outcome into an OperationResult.
 * ExecuteAsync marshals ShowAuthDialogAsync onto the injected thread environment, and
 * ShowAuthDialogAsync opens the dialog at the authorization URL built by AppleUrlUtils. Dialog
 * events, navigation events and token cancellation all complete one TaskCompletionSource. Reaching
 * the configured complete URL with a code gives success with AppleAuthInfo; every other ending
 * gives an empty result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Browser.Ng;
using Browser.Ng.Dialogs;

using Core;
using Core.Threading;
using Core.Http;

using BB.Utils;

using BB.App.Utils.BrowserDialogs;

namespace BB.App.Login.Apple
{
    internal class AppleSignInCommand : IAppleSignInCommand
    {
        private const string ClientId = "APPLE_SIGN_IN_CLIENT_ID";

        private readonly IThreadEnvironment _threadEnvironment;
        private readonly IBrowserPlatformServices _browserPlatformServices;
        private readonly IAppleSettingsProvider _appleSettingsProvider;
        private readonly IBrowserDialogConfigurator _browserDialogConfigurator;

        public AppleSignInCommand
        (
            IThreadEnvironment threadEnvironment,
            IBrowserPlatformServices browserPlatformServices,
            IAppleSettingsProvider appleSettingsProvider,
            IBrowserDialogConfigurator browserDialogConfigurator
        )
        {
            _threadEnvironment = threadEnvironment;
            _browserPlatformServices = browserPlatformServices;
            _appleSettingsProvider = appleSettingsProvider;
            _browserDialogConfigurator = browserDialogConfigurator;
        }

        public Task<OperationResult<AppleAuthInfo>> ExecuteAsync(CancellationToken token)
        {
            // Runs the dialog flow on the injected thread environment, which AppleLoginModule sets
            // to the main thread, and awaits it under the same token.
            return _threadEnvironment.MarshalAndAwaitAsync(() => ShowAuthDialogAsync(token), token);
        }

        private async Task<OperationResult<AppleAuthInfo>> ShowAuthDialogAsync(CancellationToken token)
        {
            // Every outcome completes this source with TrySetResult, so the first event wins and
            // later ones are ignored.
            TaskCompletionSource<OperationResult<AppleAuthInfo>> tcs = new TaskCompletionSource<OperationResult<AppleAuthInfo>>();

            IBrowserDialog dialog = _browserPlatformServices.CreateBrowserDialog
            (
                AppleUrlUtils.CreateAuthorizationUrl(ClientId, _appleSettingsProvider.RedirectUrl),
                _appleSettingsProvider.HttpTimeout,
                new DialogMessages { RetryMessage = _appleSettingsProvider.RetryMessage }
            );

            _browserDialogConfigurator.Configure(dialog);

            void OnCancelled() => tcs.TrySetResult(new OperationResult<AppleAuthInfo>());

            void OnUrlNavigated(string url)
            {
                // Navigations before the complete URL are ignored; the match is an ordinal prefix
                // test.
                if (!url.StartsWith(_appleSettingsProvider.CompleteUrl, StringComparison.Ordinal))
                    return;

                Dictionary<string, string> args = UriUtil.ParseQueryString(url, false);

                // For example, the complete URL followed by ?code=abc gives success with code abc,
                // while a complete URL without a code gives an empty result.
                tcs.TrySetResult(args.TryGetValue(CodeQueryKey, out string code) ?
                    new OperationResult<AppleAuthInfo>(new AppleAuthInfo(code)) :
                    new OperationResult<AppleAuthInfo>());
            }

            void OnUrlNavigationFailed() => tcs.TrySetResult(new OperationResult<AppleAuthInfo>());

            try
            {
                dialog.Closed += OnCancelled;
                dialog.Control.UrlNavigated += OnUrlNavigated;
                dialog.Control.UrlNavigationFailed += OnUrlNavigationFailed;

                dialog.Show();

                // Cancelling the token ends the wait with an empty result rather than a cancelled
                // task, and the registration is disposed once the await ends.
                using (token.Register(() => tcs.TrySetResult(new OperationResult<AppleAuthInfo>())))
                {
                    return await tcs.Task;
                }
            }
            finally
            {
                // The handlers are removed before Close, so nothing raised by closing reaches this
                // call's completion source.
                dialog.Closed -= OnCancelled;
                dialog.Control.UrlNavigated -= OnUrlNavigated;
                dialog.Control.UrlNavigationFailed -= OnUrlNavigationFailed;

                dialog.Close();
            }
        }

        private const string CodeQueryKey = "code";
    }

    public static class AppleUrlUtils
    {
        public static string CreateAuthorizationUrl(string clientId, string returnUrl)
        {
            const string authorizationServerUrl = "https://appleid.apple.com/auth/authorize";
            using(UriQueryBuilder builder = new UriQueryBuilder(authorizationServerUrl, false))
            {
                return builder.AppendArgument("client_id", clientId)
                    .AppendArgument("redirect_uri", returnUrl)
                    .AppendArgument("response_type", "code id_token")
                    .AppendArgument("scope", "name email")
                    .AppendArgument("response_mode", "form_post")
                    .Build();
            }
        }
    }
}
