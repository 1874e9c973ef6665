/*
 * Sends the player's wheel-of-offers choice to the server and, for an accepted offer, hands the
 * granted rewards to the reward handler. A None result returns immediately. Accept calls
 * AcceptAsync under a spinner overlay with retry-on-no-internet and error-popup handling. Skip
 * calls SkipAsync, and every other result calls DeclineAsync; both of these ignore AppException
 * failures. All popups are shown in a child view context that is disposed when processing ends.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using BB.Features.Communication.Authentication;
using BB.Controllers;
using BB.Features.Rewards;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.WheelOfOffers.Api;
using BB.Features.WheelOfOffers.Api.Dto;
using BB.Features.WheelOfOffers.Views;
using BB.Utils;

using Core;

namespace BB.Features.WheelOfOffers.Infra
{
    public class WheelOfOffersProcessResultCommand : IWheelOfOffersProcessResultCommand
    {
        private readonly IWheelOfOffersApi _api;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IWheelOfOffersRewardHandler _rewardsHandler;
        private readonly IRewardsManager _rewardsManager;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IErrorHandler _errorHandler;

        public WheelOfOffersProcessResultCommand(
            IWheelOfOffersApi api,
            IOverlayFactory overlayFactory,
            IWheelOfOffersRewardHandler rewardsHandler,
            IRewardsManager rewardsManager,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            IErrorHandler errorHandler)
        {
            _api = api;
            _overlayFactory = overlayFactory;
            _rewardsHandler = rewardsHandler;
            _rewardsManager = rewardsManager;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _errorHandler = errorHandler;
        }

        public Task ExecuteAsync(ControllerBase controller, WheelOfOfferResultParams wheelResultData, IViewContext viewContext)
        {
            return ProcessResultAsync(controller, wheelResultData, viewContext);
        }

        private async Task ProcessResultAsync(ControllerBase controller, WheelOfOfferResultParams wheelResultData, IViewContext viewContext)
        {
            if (wheelResultData.WheelResult == WheelOfOffersResult.None)
                return;

            // The child context is created before any network call so that connection-lost and
            // error popups belong to it. It is disposed only after the accept rewards have been
            // handled.
            using (var popupContext = viewContext.CreateChild())
            {
                var executionStrategyBuilder = _executionStrategyBuilderFactory.Invoke();

                if (wheelResultData.WheelResult == WheelOfOffersResult.Accept)
                {
                    OperationResult<WooAcceptResponse> result;
                    // The spinner covers only the network call. It is disposed before
                    // ProcessAcceptResultsAsync runs, so the reward flow and any empty-reward
                    // popup appear without it.
                    using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
                        result = await executionStrategyBuilder
                            .ShowConnectionLostPopupAndRetryIfNoInternet(popupContext, controller.StopToken)
                            .ShowErrorPopupIfRecoverableException(
                                1000,
                                popupContext,
                                controller.StopToken)
                            .Build<WooAcceptResponse>()
                            .ExecuteAsync(() => _api.AcceptAsync(wheelResultData.WheelId, wheelResultData.AcceptEndpoint), controller.StopToken);

                    await ProcessAcceptResultsAsync(controller, result, popupContext);
                }
                else
                {
                    // Skip and decline failures of type AppException are ignored rather than
                    // shown, so the flow finishes quietly. Missing internet is the one case that
                    // triggers a popup and a retry.
                    if (wheelResultData.WheelResult == WheelOfOffersResult.Skip)
                    {
                        await executionStrategyBuilder
                            .ShowConnectionLostPopupAndRetryIfNoInternet(popupContext, controller.StopToken)
                            .IgnoreIf<AppException>()
                            .Build()
                            .ExecuteAsync(() => _api.SkipAsync(wheelResultData.WheelId, wheelResultData.SkipEndpoint), controller.StopToken);
                    }
                    else
                    {
                        await executionStrategyBuilder
                            .ShowConnectionLostPopupAndRetryIfNoInternet(popupContext, controller.StopToken)
                            .IgnoreIf<AppException>()
                            .Build()
                            .ExecuteAsync(() => _api.DeclineAsync(wheelResultData.WheelId, wheelResultData.DeclineEndpoint), controller.StopToken);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when result is null or the call did not complete. A completed response with
        /// no rewards shows an error popup with code 1000, the same code the accept strategy uses.
        /// </summary>
        internal async Task ProcessAcceptResultsAsync(ControllerBase controller, OperationResult<WooAcceptResponse> result, IViewContext popupContext)
        {
            if (result != null && result.IsCompleted)
            {
                var data = result.Result;
                if (data.rewards.IsNullOrEmpty())
                {
                    await _errorHandler.HandleWithErrorPopupAsync(new ReportableError(1000), popupContext, controller.StopToken);
                }
                else
                {
                    // Only reward ids are taken from the response. The reward models themselves
                    // come from the rewards manager, so the handler receives whatever the manager
                    // lists for those ids.
                    var rewardIds = data.rewards.Select(x => x.Id).ToArray();
                    var rewards = _rewardsManager.List(rewardIds).ToArray();

                    await _rewardsHandler.HandleAsync(controller, rewards);
                }
            }
        }
    }
}
