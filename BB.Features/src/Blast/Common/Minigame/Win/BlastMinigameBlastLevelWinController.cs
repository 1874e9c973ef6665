/*
 * Drives the win screen shown when a blast level is completed. It loads a theme-specific level-win
 * popup and fills its rewards component, then takes the player through congratulations, optional
 * feed sharing, reward handling, a data refresh, the map, a recompletion panel and a board switch.
 * The base class runs PreparePopupsInFlowAsync before ProcessPopupsInFlowAsync, and the value the
 * latter returns becomes the controller's result. _popupView is created in the prepare step and
 * used by every later step, so preparation must finish first. A failed refresh goes through
 * OnRefreshDataFailedAsync, which records ExitGame and may trigger featured content.
 */
using Core.Utils;
using BB.Assets;
using BB.Features.Blast.Common.Events;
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

namespace BB.Features.Blast.Common.Minigame.Win
{
    internal class BlastMinigameBlastLevelWinController : BlastMinigameWinControllerBase
    {
        /// <summary>
        /// Input for one win screen. RewardsViewModels feed the popup's rewards display, while
        /// Rewards is filtered in HandleRewardsAsync to choose what the rewards handler processes.
        /// </summary>
        public class Parameters
        {
            public readonly RewardModel[] RewardsViewModels;
            public readonly RewardModel[] Rewards;
            public readonly FeedpostModel Feedpost;

            public Parameters(RewardModel[] rewardsViewModels, RewardModel[] rewards, FeedpostModel feedpost)
            {
                RewardsViewModels = rewardsViewModels;
                Rewards = rewards;
                Feedpost = feedpost;
            }
        }

        private readonly Parameters _parameters;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IBlastPathResolver _pathResolver;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly IThemeProvider _themeProvider;

        /// <summary>
        /// Fixed at construction and true only when the session supports sharing and the feed post
        /// is not empty. It controls both the share toggle's visibility and whether ShareAsync
        /// runs.
        /// </summary>
        private readonly bool _isSharingEnabled;
        private IBlastLevelBlastWinPopupView _popupView;
        /// <summary>
        /// Returned by ProcessPopupsInFlowAsync. It keeps the enum default unless
        /// OnRefreshDataFailedAsync sets it to ExitGame.
        /// </summary>
        private BlastWinAction _winAction;

        public BlastMinigameBlastLevelWinController(Parameters parameters, 
            IFeaturedTriggeringSystem featuredTriggeringSystem,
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
            _parameters = parameters;
            _featuredTriggeringSystem = featuredTriggeringSystem;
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
            // The view path is resolved from the current theme name, so each theme can supply its
            // own popup layout.
            _popupView = await CreateViewInFlowAsync<IBlastLevelBlastWinPopupView>
                (_pathResolver.ResolveLevelWinViewPath(_themeProvider.ThemeName));
            // Stops the flow if the controller was stopped during the load, when
            // CreateViewInFlowAsync may have handed back default instead of a usable view.
            ThrowIfControllerStoppedInFlow();

            _popupView.SetShareVisibility(_isSharingEnabled);
            await _setupRewardsComponentCommand.ExecuteAsync(_popupView.RewardsComponent, _parameters.RewardsViewModels, StopToken);
        }

        protected override async Task<BlastWinAction> ProcessPopupsInFlowAsync(IViewContext viewContext)
        {
            // The registration from the music coordinator is held for the whole popup flow and
            // disposed when it ends, including when a step throws.
            using (_musicCoordinator.RegisterUncontrolledPlayback())
            {
                // The first step starts the popup show without awaiting it, so the remaining steps
                // run while the popup is up. Its task is awaited only in the last step, after
                // DoClose, so a cancellation thrown by ShowPopupInFlowAsync surfaces at the end.
                Task showPopupTask = null;

                // Steps follow what the player sees: congratulations must be dismissed before
                // sharing and rewards. The refresh must also succeed before the map opens, because
                // RefreshDataAsync throws on failure and the later steps then do not run.
                await new Flow(StopToken, nameof(BlastMinigameBlastRoundWinController) + "." + nameof(ProcessPopupsInFlowAsync))
                    .WithVoid(() => showPopupTask = ShowLevelWinPopupAsync(viewContext))
                    .WithVoid(_popupView.Show)
                    .WithTask(() => _popupView.WaitUntilCongratulationsHidAsync(StopToken))
                    .WithTask(ShareAsync, () => _isSharingEnabled && _popupView.IsShareChecked)
                    .WithTask(() => viewContext.ExecuteInChildAsync(HandleRewardsAsync))
                    .WithTask(RefreshDataAsync)
                    .WithTask(OpenMapAsync)
                    .WithVoid(_popupView.ShowRecompletion)
                    .WithTask(() => _popupView.WaitUntilRecompletionHidAsync(StopToken))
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
            // Set first, so the result already reflects the failure if the controller dies during
            // the awaits below.
            _winAction = BlastWinAction.ExitGame;
            await _popupView.HideScreenAsync();
            // The controller can be stopped while the screen hides, so nothing else runs on a dead
            // controller.
            if (IsControllerDead)
            {
                return;
            }

            // Result may be null, hence the ?. operator. Featured content is triggered only when
            // the failed refresh still carried a non-empty feature list.
            FeatureModel[] features = e.Result?.Features;
            if (!features.IsNullOrEmpty())
            {
                await _featuredTriggeringSystem.TriggerAsync(features, this);
                if (IsControllerDead)
                {
                    return;
                }
            }

            // The base hook does nothing. After this returns, RefreshDataAsync throws
            // FlowCanceledException.
            await base.OnRefreshDataFailedAsync(e);
        }

        protected override void DisposeViews()
        {
            // The view may be null if preparation never created it, for example when the
            // controller stopped while it was loading.
            _popupView.DisposeIfNotNull();
        }

        private async Task ShowLevelWinPopupAsync(IViewContext viewContext)
        {
            // The popup is shown in its own child context, which is disposed once the show
            // completes.
            using (var childViewContext = viewContext.CreateChild())
            {
                await ShowPopupInFlowAsync(_popupView, childViewContext, new BlastPopupShowingBehavior(false, true));
            }
        }

        private Task HandleRewardsAsync(IViewContext viewContext)
        {
            // Keeps only BlastProgressive rewards that IsBlastRewards rejects and passes their
            // ids. For example, rewards 4 (BlastProgressive, not a blast reward) and 7 (another
            // event) yield [4]. An empty array is still passed when nothing matches.
            var rewardsViewModelsIdsToHandle = _parameters.Rewards
                .Where(r => r.Event == RewardEvent.BlastProgressive && !r.IsBlastRewards())
                .Select(r => r.Id).ToArray();

            return _rewardsHandler
                .HandleAsync(this, rewardsViewModelsIdsToHandle, RewardsHandlerSettings.SaveUpRewardsHandlerSettings, viewContext);
        }

        /// <summary>
        /// Reached only when sharing is enabled and the player left the share box checked, as gated
        /// in the flow.
        /// </summary>
        private Task ShareAsync()
        {
            return _feedpostSharingCommand.ExecuteAsync(this, _parameters.Feedpost);
        }

        /// <summary>
        /// Raises SwitchBoardAsyncEvent.Default and returns the dispatch task, which the flow
        /// awaits before closing the popup.
        /// </summary>
        private Task SwitchBoardAsync()
        {
            return this.DispatchAsyncEventAsync(SwitchBoardAsyncEvent.Default);
        }
    }
}
