/*
 * Requests a VIP chat access token through a network execution strategy that is configured anew on
 * every run. It then hands the token to the chat service, which opens the window. The spinner
 * covers only the token request, and the chat opens after the spinner is gone.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.VipChat.Api;
using BB.Features.VipChat.Models;
using Core;

namespace BB.Features.VipChat.Commands
{
    /// <summary>
    /// Gets an access token from the server under a spinner and opens the chat with it; without
    /// internet or on a failed request the player sees the error popup and the chat stays closed.
    /// </summary>
    internal class OpenVipChatCommand : IOpenVipChatCommand
    {
        private readonly IVipChatApi _vipChatApi;
        private readonly IVipChatService _vipChatService;
        private readonly IOverlayFactory _overlayFactory;
        /// <summary>
        /// Called once per execution, so each run configures its own builder with that run's view
        /// context and token.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;

        public OpenVipChatCommand(IVipChatApi vipChatApi, IVipChatService vipChatService, IOverlayFactory overlayFactory,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory)
        {
            _vipChatApi = vipChatApi;
            _vipChatService = vipChatService;
            _overlayFactory = overlayFactory;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
        }

        public async Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken,
            IReadOnlyDictionary<string, string> openingContext = null)
        {
            OperationResult<VipChatAccessTokenResponse> result;
            // Disposing the overlay handle ends the spinner, so leaving the using block removes it
            // even when the request throws.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                result = await _executionStrategyBuilderFactory()
                    .ShowConnectionLostPopupIfNoInternet(viewContext, cancellationToken)
                    .ShowErrorPopupIfRecoverableException(Errors.VipChatAccessTokenRequestError, viewContext, cancellationToken)
                    .Build<VipChatAccessTokenResponse>()
                    .ExecuteAsync(() => _vipChatApi.GetAccessTokenAsync(cancellationToken), cancellationToken);
            }

            // A failed request returns quietly, since any popup comes from the strategy configured
            // above. The token is checked again because cancellation can arrive after a completed
            // request.
            if (!result.IsCompleted || cancellationToken.IsCancellationRequested)
                return;

            // openingContext is passed on unchanged and is null when the caller omits it.
            await _vipChatService.OpenAsync(result.Result.access_token, openingContext, cancellationToken);
        }
    }
}
