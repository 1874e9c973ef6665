/*
 * Drives the win screen shown after a blast round. It loads a theme-specific round-win popup,
 * fills its rewards component and shows the previous round number. It then runs congratulations,
 * optional sharing, reward handling, a data refresh, opening the map and a board switch before
 * closing the popup. Unlike the level variant, it has no recompletion panel and shows the popup
 * directly in the given view context. The base class runs preparation before processing, so
 * _popupView exists whenever the process flow touches it, and a failed refresh records ExitGame
 * and may trigger featured content.
 */
using Core.Utils;
using BB.Assets;
using BB.Features.Blast.Common.Factories;
using BB.Features.Blast.Common.Minigame.Popups;
using BB.Features.Blast.Common.Minigame.Win.Views;
using BB.Features.Communication;
using BB.Features.ErrorHandling;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Infra.Coordinators;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Resources;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Services;
using BB.MonosyneExt;
using BB.Commands;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Monosyne;
using System;
using System.Linq;
using System.Threading.Tasks;
using static BB.Features.Blast.Common.Events.RefreshDataAsyncEvent;
using BB.Features.Blast.Common.Events;

namespace BB.Features.Blast.Common.Minigame.Win
{
    internal class BlastMinigameBlastRoundWinController : BlastMinigameWinControllerBase
    {
        /// <summary>
        /// Per-screen input. RewardsViewModels drive the rewards display, Rewards is filtered for
        /// the handler, Feedpost is what gets shared, and OldRound is shown in the popup.
        /// </summary>
        public class Parameters
        {
            public readonly RewardModel[] RewardsViewModels;
            public readonly RewardModel[] Rewards;
            public readonly FeedpostModel Feedpost;
            public readonly int OldRound;

            public Parameters(RewardModel[] rewardsViewModels, RewardModel[] rewards, FeedpostModel feedpost, int oldRound)
            {
                RewardsViewModels = rewardsViewModels;
                Rewards = rewards;
                Feedpost = feedpost;
                OldRound = oldRound;
            }
        }

        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly Parameters _parameters;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IBlastPathResolver _pathResolver;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly IThemeProvider _themeProvider;

        /// <summary>
        /// Computed once: true only if the session supports sharing and Feedpost is not empty. It
        /// drives the share toggle and the share step.
        /// </summary>
        private readonly bool _isSharingEnabled;
        private IBlastRoundBlastWinPopupView _popupView;
        /// <summary>
        /// Returned from the process flow. It stays at its default unless a failed refresh sets it
        /// to ExitGame.
        /// </summary>
        private BlastWinAction _winAction;

        public BlastMinigameBlastRoundWinController(
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            Parameters parameters, 
            ICreateResourceCommand createResourceCommand,
            IErrorHandler errorHandler, 
            IShowPopupCommand showPopupCommand, 
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IBlastPathResolver pathResolver,
            IRewardsHandler rewardsHandler,
            IFeedpostSharingCommand feedpostSharingCommand,
            IOverlayFactory overlayFactory,
            IMusicCoordinator musicCoordinator,
            AuthenticatedSession authenticatedSession,
            IThemeProvider themeProvider)
            : base(createResourceCommand, errorHandler, showPopupCommand, overlayFactory)
        {
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _parameters = parameters;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _pathResolver = pathResolver;
            _rewardsHandler = rewardsHandler;
            _feedpostSharingCommand = feedpostSharingCommand;
            _musicCoordinator = musicCoordinator;
            _themeProvider = themeProvider;
            _isSharingEnabled = authenticatedSession.SupportsSharing && !parameters.Feedpost.IsEmpty;
        }

        protected override async Task PreparePopupsInFlowAsync()
        {
            // The theme name selects the round-win view path, so each theme can provide its own
            // layout.
            _popupView = await CreateViewInFlowAsync<IBlastRoundBlastWinPopupView>
                (_pathResolver.ResolveRoundWinViewPath(_themeProvider.ThemeName)); 
            // Halts if a stop arrived during the load, since CreateViewInFlowAsync can then return
            // default rather than a view.
            ThrowIfControllerStoppedInFlow();

            await _setupRewardsComponentCommand.ExecuteAsync(_popupView.RewardsComponent, _parameters.RewardsViewModels, StopToken);
            // Checked again because rewards setup is a second await during which the controller
            // can be stopped. The view setters below would otherwise run after a stop.
            ThrowIfControllerStoppedInFlow();

            _popupView.SetShareVisibility(_isSharingEnabled);
            // Passes the previous round number to the view before it is shown.
            _popupView.SetRoundData(_parameters.OldRound);
        }

        protected override async Task<BlastWinAction> ProcessPopupsInFlowAsync(IViewContext viewContext)
        {
            // The music coordinator's registration covers the whole popup flow and is disposed at
            // its end, even if a step throws.
            using (_musicCoordinator.RegisterUncontrolledPlayback())
            {
                // Showing the popup is started but not awaited in the first step, so the following
                // steps run while it is on screen. The task is awaited last, after DoClose, where
                // any cancellation from ShowPopupInFlowAsync is raised.
                Task showPopupTask = null;

                // Order matters: sharing and rewards wait for the congratulations to hide, and the
                // map opens only after a successful refresh. On a failed refresh, RefreshDataAsync
                // throws and the remaining steps are skipped.
                await new Flow(StopToken, nameof(BlastMinigameBlastRoundWinController) + "." + nameof(ProcessPopupsInFlowAsync))
                    .WithVoid(
                        () => showPopupTask = ShowPopupInFlowAsync(_popupView, 
                                viewContext, new BlastPopupShowingBehavior(false, true)))
                    .WithVoid(_popupView.Show)					
                    .WithTask(() => _popupView.WaitUntilCongratulationsHidAsync(StopToken))
                    .WithTask(ShareAsync, () => _isSharingEnabled && _popupView.IsShareChecked)
                    .WithTask(() => viewContext.ExecuteInChildAsync(HandleRewardsAsync))
                    .WithTask(RefreshDataAsync)
                    .WithTask(OpenMapAsync)
                    .WithTask(_popupView.HideScreenAsync)
                    .WithTask(SwitchBoardAsync)
                    .WithVoid(() => _popupView.DoClose(Unit.Nothing))
                    .WithTask(() => showPopupTask)						
                    .Run();

                return _winAction;
            }
        }

        protected override async Task OnRefreshDataFailedAsync(RefreshDataAsyncEvent e)
        {
            // Recorded before any await, so the outcome is set even if the controller dies below.
            _winAction = BlastWinAction.ExitGame;
            await _popupView.HideScreenAsync();
            // Hiding can take long enough for the controller to be stopped, so the handler bails
            // out here.
            if (IsControllerDead)
            {
                return;
            }

            // The result can be null. Features are triggered only if the failed refresh still
            // returned a non-empty list.
            FeatureModel[] features = e.Result?.Features;
            if (!features.IsNullOrEmpty())
            {
                await _featuredTriggeringSystem.TriggerAsync(features, this);
                if (IsControllerDead)
                {
                    return;
                }
            }

            // The base hook is a no-op. RefreshDataAsync throws FlowCanceledException once this
            // completes.
            await base.OnRefreshDataFailedAsync(e);
        }

        protected override void DisposeViews()
        {
            // The view may be null when preparation never got as far as creating it.
            _popupView.DisposeIfNotNull();
        }

        private Task HandleRewardsAsync(IViewContext viewContext)
        {
            // Selects ids of BlastProgressive rewards for which IsBlastRewards is false. For
            // example, rewards 2 (BlastProgressive, not a blast reward) and 5 (BlastProgressive, a
            // blast reward) give [2]. If none match, an empty array is still handed to the
            // handler.
            var rewardsViewModelsIdsToHandle = _parameters.Rewards
                .Where(r => r.Event == RewardEvent.BlastProgressive && !r.IsBlastRewards())
                .Select(r => r.Id).ToArray();

            return _rewardsHandler
                .HandleAsync(this, rewardsViewModelsIdsToHandle, RewardsHandlerSettings.SaveUpRewardsHandlerSettings, viewContext);
        }

        /// <summary>
        /// Runs only when the flow's condition holds: sharing enabled and the share box checked.
        /// </summary>
        private Task ShareAsync()
        {
            return _feedpostSharingCommand.ExecuteAsync(this, _parameters.Feedpost);
        }

        private Task SwitchBoardAsync()
        {
            // Dispatches the event upward and waits for its result, so the flow does not close the
            // popup until the board switch has been handled.
            var switchBoardAsyncEvent = SwitchBoardAsyncEvent.Default;
            DispatchBubblingEvent(switchBoardAsyncEvent);
            return switchBoardAsyncEvent.WaitForResultAsync();
        }
    }
}
