/*
 * Shows the duel finish popup and takes the player through what follows it. ExecuteAsync creates
 * the popup view and builds a showing behavior with an optional share toggle. It then runs a named
 * flow that starts showing the popup, switches it to tutorial mode for non-real duels, raises the
 * open-lobby request, enables closing, waits for the show task, hands out the processed rewards
 * with music playback registered, and finally shares the feed post if the player chose to. Rewards
 * and the feed post come from the module's info provider, which the duel finish controller sets
 * before calling.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Infra.Coordinators;
using BB.Features.Models.Rewards;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Controllers.Events;
using BB.Features.Pvp.Duel.Modules.DuelFinish.Factories;
using BB.Features.Rewards;
using BB.UI;
using BB.Utils;
using Core.Utils;

namespace BB.Features.Pvp.Duel.Modules.DuelFinish.Commands
{
    internal class PvpShowDuelFinishPopupCommand : IPvpShowDuelFinishPopupCommand
    {
        private readonly PvpEventAggregator _eventAggregator;
        private readonly IPvpDataContext _dataContext;
        private readonly IShowPopupCommand _showPopupCommand;
        
        private readonly IPvpDuelFinishViewsFactory _viewsFactory;
        private readonly Func<PvpShowingBehaviorFactory> _showingBehaviorFactory;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IPvpDuelFinishModuleInfoProvider _infoProvider;
        private readonly AuthenticatedSession _authenticatedSession;

        public PvpShowDuelFinishPopupCommand(PvpEventAggregator eventAggregator,
            IPvpDataContext dataContext, 
            IShowPopupCommand showPopupCommand, 
            IPvpDuelFinishViewsFactory viewsFactory,
            Func<PvpShowingBehaviorFactory> showingBehaviorFactory,
            IRewardsHandler rewardsHandler,
            IMusicCoordinator musicCoordinator,
            IFeedpostSharingCommand feedpostSharingCommand,
            IPvpDuelFinishModuleInfoProvider infoProvider,
            AuthenticatedSession authenticatedSession)
        {
            _eventAggregator = eventAggregator;
            _dataContext = dataContext;
            _showPopupCommand = showPopupCommand;
            _viewsFactory = viewsFactory;
            _showingBehaviorFactory = showingBehaviorFactory;
            _rewardsHandler = rewardsHandler;
            _musicCoordinator = musicCoordinator;
            _feedpostSharingCommand = feedpostSharingCommand;
            _infoProvider = infoProvider;
            _authenticatedSession = authenticatedSession;
        }

        public async Task<PvpModuleOperationResult> ExecuteAsync(ControllerBase controller, CancellationToken token)
        {
            var createPopupResult = await _viewsFactory.CreateDuelFinishPopupAsync(token);
            if (createPopupResult.IsCancelled || token.IsCancellationRequested)
            {
                // A popup that was already created when the token was cancelled is released here.
                // Both cancel cases end as a failed result with code 113005.
                createPopupResult.DisposeIfCompleted();
                return PvpModuleOperationResult.CreateFailed("Failed to create matching view", 113005);
            }

            // The popup is disposed once the flow ends, after rewards and sharing have run.
            using (var duelFinishPopup = createPopupResult.Result)
            {
                // The share callback writes this flag while the popup is open, and only the last
                // flow step reads it. The player's choice therefore decides whether sharing runs.
                var isShareSelected = false;

                // Sharing is offered only when the session supports it and a feed post exists. The
                // last step checks the post again.
                var isSharingVisible = _authenticatedSession.SupportsSharing && !_infoProvider.Feedpost.IsEmpty;
                var showingBehavior = _showingBehaviorFactory()
                    .SetupDefaultSettings()
                    .WithSharing(v => { isShareSelected = v; }, isSharingVisible)
                    .Create();

                // The first step sets this task without awaiting it, so the tutorial, lobby and
                // close-button steps run while the popup is showing. A later step then awaits it.
                Task showPopupTask = null;

                // The steps run in the order they are added. The reward step starts only after the
                // show task has completed, and the share step runs only if the player selected
                // sharing and the feed post is not empty.
                await new global::Core.Utils.Flow(token, "Show duel finish popup")
                    .WithVoid(() =>
                    {
                        showPopupTask = _showPopupCommand.ShowPopupAsync(duelFinishPopup, controller.ViewContext, token, showingBehavior);
                    })
                    .WithVoid(() =>
                    {
                        // This step runs only when the current duel's IsRealDuel is false.
                        duelFinishPopup.SetTutorialMode();
                    }, () => !_dataContext.Event.CurrentDuel.IsRealDuel)
                    .WithTask(() => _eventAggregator.OpenLobbyRequested.RaiseAsync())
                    .WithVoid(() =>
                    {
                        duelFinishPopup.EnableCloseButton();
                    })
                    .WithTask(() => showPopupTask)
                    .WithTask(() => HandleRewardsAsync(controller, _infoProvider.ProcessedRewards))
                    
                    .WithTask(() => _feedpostSharingCommand.ExecuteAsync(controller, _infoProvider.Feedpost), () => isShareSelected && !_infoProvider.Feedpost.IsEmpty)
                    .Run();
            }

            // Returned once the flow has finished, whether or not the share step ran.
            return PvpModuleOperationResult.Completed;
        }

        /// <summary>
        /// Registers music playback as uncontrolled for the whole of reward handling. The using
        /// block releases that registration when handling ends or throws.
        /// </summary>
        private async Task HandleRewardsAsync(ControllerBase controller, RewardModel[] rewards)
        {
            using (_musicCoordinator.RegisterUncontrolledPlayback())
            {
                await _rewardsHandler.HandleAsync(controller, rewards, RewardsHandlerSettings.PvpRewardsHandlerSettings);
            }
        }
    }
}
