/*
 * Runs the standalone tutorial lobby. OnInitialize builds the lobby view. OnStart loads a
 * map-intro config, creates the credit reward views it asks for, adds the lobby to the canvas,
 * runs the GDPR check and then shows a tooltip, completing early with Unit.Nothing if the work is
 * cancelled or the controller dies after any await. After that, the view's events drive the flow:
 * a city click completes the controller, a rewards claim plays the credit fly animation from the
 * loaded config and reward views, and analytics messages are forwarded. OnStop unsubscribes,
 * detaches the view and disposes the reward views, while OnDispose releases the lobby view itself.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.App.StandaloneTutorial.Infrastructure;
using BB.App.StandaloneTutorial.Lobby.Infrastructure;
using BB.App.StandaloneTutorial.Lobby.Views;
using BB.Assets;
using BB.Controllers;
using BB.Features.Ftue.Analytics;
using BB.Features.Gdpr;
using BB.Features.ResourceConfig;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Events;
using ContainerNode = Monosyne.Scene.V3.ContainerNode;


namespace BB.App.StandaloneTutorial.Lobby
{
    internal class StandaloneLobbyController : ControllerWithResultBase<Unit>
    {
        private readonly IUiFactory _uiFactory;
        private readonly IResourceConfigLoader _configLoader;
        private readonly IStandaloneRewardsFlyAnimator _flyAnimator;
        private readonly IFtueAnalytics _ftueAnalytics;
        private readonly IStandaloneLobbyPathResolver _lobbyPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ISceneHolder _sceneHolder;
        private readonly ICheckGdprCommand _checkGdprCommand;

        /// <summary>
        /// Set in OnStart once the config loads. Both CreateCreditRewardsAsync and OnRewardsClaimed
        /// read it, so they depend on that load having finished first.
        /// </summary>
        private StandaloneTutorialMapConfig _creditsAnimationConfig;
        private IStandaloneLobbyView _standaloneLobby;
        /// <summary>
        /// Stays null if OnStart ends before the rewards are stored, which is why OnStop disposes
        /// it with a null-conditional call.
        /// </summary>
        private IReadOnlyList<IStandaloneMapIntroRewardView> _rewardViews;

        public StandaloneLobbyController(
            IUiFactory uiFactory,
            IResourceConfigLoader configLoader,
            IStandaloneRewardsFlyAnimator flyAnimator,
            IFtueAnalytics ftueAnalytics,
            IStandaloneLobbyPathResolver lobbyPathResolver,
            ICreateResourceCommand createResourceCommand,
            ISceneHolder sceneHolder,
            ICheckGdprCommand checkGdprCommand)
        {
            _uiFactory = uiFactory;
            _configLoader = configLoader;
            _flyAnimator = flyAnimator;
            _ftueAnalytics = ftueAnalytics;
            _lobbyPathResolver = lobbyPathResolver;
            _createResourceCommand = createResourceCommand;
            _sceneHolder = sceneHolder;
            _checkGdprCommand = checkGdprCommand;
        }

        /// <summary>
        /// The view is created here, before OnStart subscribes to its events, and OnStop and
        /// OnDispose assume it exists.
        /// </summary>
        protected override void OnInitialize()
        {
            _standaloneLobby = _uiFactory
                .Create<IStandaloneLobbyView>(_lobbyPathResolver.ResolveMapIntroViewPath());
        }

        /// <summary>
        /// Every early exit still calls Complete(Unit.Nothing), so the controller produces a result
        /// even when loading is cancelled or the controller has died during an await.
        /// </summary>
        protected override async void OnStart()
        {
            _sceneHolder.Scene = SceneType.Lobby;
            _standaloneLobby.CityClicked += OnCityClicked;
            _standaloneLobby.RewardsClaimed += OnRewardsClaimed;
            _standaloneLobby.AnalyticsEventPosted += OnAnalyticsEventPosted;

            OperationResult<StandaloneTutorialMapConfig> animationConfigResult = await _configLoader
                .GetConfigAsync<StandaloneTutorialMapConfig>(_lobbyPathResolver.ResolveMapIntroConfigPath(), StopToken);
            // Both checks are needed because the controller can be stopped while the config load
            // is pending, without the load itself reporting cancellation.
            if (animationConfigResult.IsCancelled || IsControllerDead)
            {
                Complete(Unit.Nothing);
                return;
            }

            _creditsAnimationConfig = animationConfigResult.Result;
            OperationResult<IReadOnlyList<IStandaloneMapIntroRewardView>> creditRewardsResult =
                await CreateCreditRewardsAsync();
            if (creditRewardsResult.IsCancelled || IsControllerDead)
            {
                // The reward views may already exist but are never stored in _rewardViews, so
                // OnStop cannot dispose them; they have to be disposed here.
                creditRewardsResult.DisposeIfCompleted();
                Complete(Unit.Nothing);
                return;
            }

            _rewardViews = creditRewardsResult.Result;
            // The lobby joins the canvas only after the config and reward views are ready.
            Canvas.AddChild(_standaloneLobby);
            // The tooltip is shown only after the GDPR check finishes and only if the controller
            // is still alive.
            await _checkGdprCommand.ExecuteAsync(ViewContext, StopToken);
            if (IsControllerDead)
            {
                Complete(Unit.Nothing);
                return;
            }
            _standaloneLobby.ShowImBlitzyTooltip();
        }

        protected override void OnStop()
        {
            _standaloneLobby.CityClicked -= OnCityClicked;
            _standaloneLobby.RewardsClaimed -= OnRewardsClaimed;
            _standaloneLobby.AnalyticsEventPosted -= OnAnalyticsEventPosted;
            Canvas.RemoveChild(_standaloneLobby);
            _rewardViews?.DisposeAll();
        }

        protected override void OnDispose()
        {
            _standaloneLobby.Dispose();
        }

        private void OnCityClicked()
        {
            Complete(Unit.Nothing);
        }

        /// <summary>
        /// Uses the reward views and fly delay stored by OnStart. StopToken is passed so the
        /// animation ends along with the controller.
        /// </summary>
        private async void OnRewardsClaimed()
        {
            await _flyAnimator.AnimateCreditsAsync(
                _standaloneLobby.FromNode,
                _standaloneLobby.ToNode,
                _rewardViews,
                _creditsAnimationConfig.flyDelayMs,
                _standaloneLobby.Content.GetFramePulse(),
                StopToken);
        }

        private void OnAnalyticsEventPosted(string message)
        {
            _ftueAnalytics.SendUiAction(message);
        }

        /// <summary>
        /// Starts one creation task per flyCreditsCount, all for the same credit path, so they run
        /// concurrently before being combined into one array. For example, a count of 3 loads three
        /// copies of the credit view. A cancelled combined result is returned as a result built
        /// with no value; otherwise the array is wrapped as a read-only list.
        /// </summary>
        private async Task<OperationResult<IReadOnlyList<IStandaloneMapIntroRewardView>>> CreateCreditRewardsAsync()
        {
            var rewardViewTasks = new Task<OperationResult<IStandaloneMapIntroRewardView>>[_creditsAnimationConfig.flyCreditsCount];
            for (int i = 0; i < _creditsAnimationConfig.flyCreditsCount; i++)
            {
                rewardViewTasks[i] = _createResourceCommand.ExecuteAsync<IStandaloneMapIntroRewardView>(
                    _lobbyPathResolver.ResolveMapIntroCreditPath(),
                    DownloadSettings.Default,
                    StopToken);
            }

            OperationResult<IStandaloneMapIntroRewardView[]> rewardViewsAllResult = await TransactionsFacade
                .CreateAllOrDisposeAsync(rewardViewTasks, StopToken);
            return rewardViewsAllResult.IsCancelled
                ? new OperationResult<IReadOnlyList<IStandaloneMapIntroRewardView>>()
                : new OperationResult<IReadOnlyList<IStandaloneMapIntroRewardView>>(rewardViewsAllResult.Result);
        }
    }
}
