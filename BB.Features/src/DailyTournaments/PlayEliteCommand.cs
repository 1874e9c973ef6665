/*
 * Requests an extra tournament entry from the server, then either claims the granted rewards or
 * tells the player there are no rounds left. The request runs while the view context is locked and
 * a spinner overlay is shown. It goes through a network execution strategy that handles connection
 * loss and recoverable errors with popups. The lock and overlay are released before the response
 * is examined, so the follow-up popup is shown on the unlocked view context.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.DailyTournaments.Api;
using BB.Features.DailyTournaments.Models;
using BB.Features.DailyTournaments.Views;
using BB.Features.ErrorHandling;
using BB.Features.Models.Rewards;
using BB.Features.Notifications;
using BB.Features.Rewards;
using BB.UI;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;
using BB.Controllers;
using BB.Commands;

namespace BB.Features.DailyTournaments
{
    public class PlayEliteCommand : IPlayEliteCommand
    {
        private readonly ITournamentsApi _tournamentsApi;
        private readonly IOverlayFactory _overlayFactory;
        private readonly System.Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IRewardsManager _rewardsManager;
        private readonly IShowPopupCommand _showPopupCommand;

        public PlayEliteCommand(ITournamentsApi tournamentsApi, IOverlayFactory overlayFactory, System.Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            IRewardsManager rewardsManager, IShowPopupCommand showPopupCommand)
        {
            _tournamentsApi = tournamentsApi;
            _overlayFactory = overlayFactory;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _rewardsManager = rewardsManager;
            _showPopupCommand = showPopupCommand;
        }

        public async Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {
            // A token that is already cancelled ends the command before any lock, overlay or
            // request.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            
            OperationResult<RequestExtraTournamentEntryResponse> response;
            using (var lockedContext = await viewContext.LockAsync())
            using (_overlayFactory.Show(lockedContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                // A fresh strategy builder is taken from the factory on every call, so no
                // configuration carries over between requests.
                response = await _executionStrategyBuilderFactory()
                    .ShowConnectionLostPopupAndRetryIfNoInternet(lockedContext, cancellationToken)
                    .ShowErrorPopupIfRecoverableException(40000, lockedContext, cancellationToken)
                    .Build<RequestExtraTournamentEntryResponse>()
                    .ExecuteAsync(_tournamentsApi.RequestExtraTournamentEntryAsync, cancellationToken);
            }

            if (response.IsCompleted)
            {
                // A completed response without rewards shows the out-of-rounds popup; a response
                // that did not complete ends the command silently.
                if (response.Result.rewards != null)
                {
                    // Claims by event and type rather than from the response's own rewards array,
                    // dispatching per reward in ForEach mode.
                    _rewardsManager.ClaimAll(RewardEvent.Purchase, RewardType.TournamentEntry, RewardCollectedDispatchingMode.ForEach);
                }
                else
                {
                    await _showPopupCommand.CreateAndShowPopupAsync<ITournamentErrorPopup, Unit>(viewContext, cancellationToken,
                        popup => popup.AsOutOfRounds(), ShowingBehaviors.DefaultNoTapOutside);
                }
            }
        }
    }
}
