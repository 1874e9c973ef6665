/*
 * Handles instant reward actions in two steps. First it asks the server to process the action's
 * context behind a spinner overlay. Then, unless cancelled, it interrupts the feature and
 * continues with the rewards handler for the InstantReward event. A cancelled request closes the
 * feature without handling rewards.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Execution;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Actions.Communication;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using Core;
using XLog;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public class InstantRewardActionHandler : ActionHandlerBase<InstantRewardAction>
	{
		private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(InstantRewardActionHandler));
		
		private readonly IOverlayFactory _overlayFactory;
		private readonly IRewardsHandler _rewardsHandler;
		
		private readonly IProcessInstantRewardApi _processInstantRewardApi;
		private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionFactory;

		public InstantRewardActionHandler(IOverlayFactory overlayFactory,
			IRewardsHandler rewardsHandler,
			IProcessInstantRewardApi processInstantRewardApi,
			Func<INetworkExecutionStrategyBuilder> networkExecutionFactory) : base(ActionType.InstantReward)
		{
			_overlayFactory = overlayFactory;
			_rewardsHandler = rewardsHandler;
			_processInstantRewardApi = processInstantRewardApi;
			_networkExecutionFactory = networkExecutionFactory;
		}
		
		protected override async Task OnHandleActionAsync(InstantRewardAction action, IFeatureContext context)
		{
			var parentController = context.SourceController;
			var token = context.StopToken;

			OperationResult<HandleInstantRewardResponse> result;
			// Both the overlay and the child view context are disposed once the request finishes,
			// before any reward UI is shown.
			using (var viewContext = context.ViewContext.CreateChild())
			using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
			{
				result = await GetExecutionStrategy(viewContext, token)
					.ExecuteAsync(() => _processInstantRewardApi.ProcessAsync(action.InstantRewardServerContext), token);
			}

			// Only cancellation, either by the token or in the result, takes this path; any other
			// outcome goes on to reward handling.
			if (token.IsCancellationRequested || result.IsCancelled)
			{
				Log.Warn("Instant reward is NOT handled");
				context.Continue();
				return;
			}

			context.InterruptAndContinueWithTask(() => _rewardsHandler.HandleAsync(parentController, RewardEvent.InstantReward));
		}

		/// <summary>
		/// On no internet this strategy shows the connection-lost popup with retry; recoverable
		/// errors show the instant-reward error popup.
		/// </summary>
		private IExecutionStrategy<HandleInstantRewardResponse> GetExecutionStrategy(IViewContext viewContext, CancellationToken token)
		{
			return _networkExecutionFactory()
				.ShowConnectionLostPopupAndRetryIfNoInternet(viewContext, token)
				.ShowErrorPopupIfRecoverableException(Errors.FeaturedSystemInstantRewardGettingRewardFailed, viewContext, token)
				.Build<HandleInstantRewardResponse>();
		}
	}
}
