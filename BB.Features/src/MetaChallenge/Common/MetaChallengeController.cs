/*
 * Runs one meta-challenge session for the challenge id in _parameters: it fetches state under a
 * spinner, shows the maintenance feature if the server flags it, downloads the page bundles,
 * creates the main popup, fills it and waits for it to close. Each spend click calls the spend
 * API, stores the new progress, animates it, and then runs the stage-complete and round-complete
 * sequences. Those sequences collect rewards with top-panel fly animations and show completion
 * pages. The shared state is _popup and _prizesRewards, the per-stage reward models that
 * UpdateStages rebuilds and that the stage and completion steps index. The controller ends with
 * Complete(true) on a normal close or maintenance, Complete(false) when a spend returns no
 * challenge data, and Cancel when a fetch, download or popup step does not complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Execution;
using BB.Features.Common.Extension;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.MetaChallenge.Common.Analytics;
using BB.Features.MetaChallenge.Common.Communication;
using BB.Features.MetaChallenge.Common.Communication.Dto;
using BB.Features.MetaChallenge.Common.Communication.Model;
using BB.Features.MetaChallenge.Common.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.Rewards.Converters;
using BB.Features.TopPanel.Widgets.Coins.Views;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.Features.TopPanel.Widgets.PowerUps.Views;
using BB.Features.VisitAnimator;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Core.UI;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using XLog;
using static BB.Utils.FlowExtentions;

namespace BB.Features.MetaChallenge.Common {
    /// <summary>
    /// Most async steps check IsControllerAlive or StopToken after their awaits, because the
    /// controller can be stopped while a request, popup or animation is still pending.
    /// </summary>
    public class MetaChallengeController : ControllerWithResultBase<bool> {
        /// <summary>
        /// Pause after the reward flight before the widget goes back to its own parent, so the
        /// collected widget stays visible for one second.
        /// </summary>
        private const int HideTopPanelDelayMs = 1000;
        /// <summary>
        /// Number of copies of each top-panel reward view created and flown to the widget in one
        /// collection.
        /// </summary>
        private const int WinRewardFlyCount = 5;

        private static readonly Logger Log = LogManager.Default.GetLogger("MetaChallengeController");
        
        private readonly IOverlayFactory _overlayFactory;
        private readonly IDownloadRemoteResourceCommand _downloadResourceCommand;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IVisitAnimator<ICreditsWidgetView> _creditsVisitAnimator;
        private readonly IVisitAnimator<ICoinsWidgetView> _coinsVisitAnimator;
        private readonly IVisitAnimator<IPowerUpsWidgetView> _powerUpsVisitAnimator;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IMetaChallengeResourcesPathResolver _metaChallengeResourcesPathResolver;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IErrorHandler _errorHandler;
        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;
        private readonly IFeatureWorkflowProcessor _featureWorkflowProcessor;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IFeatureFactory _featureFactory;
        /// <summary>
        /// Invoked once per request, so each call site chains its own error-popup and error-code
        /// settings onto a fresh builder.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IMetaChallengeDataUpdater _metaChallengeDataUpdater;
        private readonly IMetaChallengeApi _metaChallengeApi;
        private readonly IMetaChallengeAnalytics _metaChallengeAnalytics;
        private readonly IShowErrorPopupCommand _showErrorPopupCommand;
        /// <summary>
        /// Supplies the challenge Id used for every API call, resource path and badge update, and
        /// the Source reported when the popup opens.
        /// </summary>
        private readonly MetaChallengeParameters _parameters;
        
        /// <summary>
        /// Assigned in OnStart once the main popup resource is created; it stays null if loading
        /// stops earlier, which is why OnStop checks for null and OnDispose uses DisposeIfNotNull.
        /// </summary>
        private IMetaChallengePopup _popup;
        /// <summary>
        /// Reward models per stage, with the outer index matching progress.stages. UpdateStages
        /// rebuilds it; the win panel, top-panel flights and completion popups read it. It is null
        /// until the first UpdateStages run, which the null-conditional in
        /// RegisterTopPanelAnimationAsync tolerates.
        /// </summary>
        private RewardModel[][] _prizesRewards;

        public override bool HasFastInitialization => true;

        /// <summary>
        /// True (no tutorial needed) when the tutorial config is unavailable, is already marked
        /// shown, or belongs to another challenge id. Because || short-circuits, Config is read
        /// only when IsAvailable is true.
        /// </summary>
        private bool IsTutorialShown => 
            !_featuredSystemGameConfigs
                    .MetaChallengeTutorialConfig
                    .IsAvailable 
            || _featuredSystemGameConfigs
                    .MetaChallengeTutorialConfig
                    .Config
                    .IsTutorialShown
            || !(_featuredSystemGameConfigs.MetaChallengeTutorialConfig.Config.metaChallengeId == _parameters.Id);

        /// <summary>
        /// Only stores dependencies; no work starts until OnStart.
        /// </summary>
        public MetaChallengeController(
            MetaChallengeParameters parameters,
            IShowErrorPopupCommand showErrorPopupCommand,
            IOverlayFactory overlayFactory,
            IDownloadRemoteResourceCommand downloadResourceCommand,
            ICreateResourceCommand createResourceCommand,
            IVisitAnimator<ICreditsWidgetView> creditsVisitAnimator,
            IVisitAnimator<ICoinsWidgetView> coinsVisitAnimator,
            IVisitAnimator<IPowerUpsWidgetView> powerUpsVisitAnimator,
            IRewardViewFactory rewardViewFactory,
            IRewardsHandler rewardsHandler,
            IMetaChallengeResourcesPathResolver metaChallengeResourcesPathResolver,
            IMetaChallengeApi metaChallengeApi,
            IMetaChallengeAnalytics metaChallengeAnalytics,
            IShowPopupCommand showPopupCommand,
            IErrorHandler errorHandler,
            IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository,
            IFeedpostSharingCommand feedpostSharingCommand,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IFeaturedSystemGameConfigs featuredSystemGameConfigs,
            IFeatureWorkflowProcessor featureWorkflowProcessor,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IFeatureFactory featureFactory,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            IMetaChallengeDataUpdater metaChallengeDataUpdater) {
            _parameters = parameters;
            _showErrorPopupCommand = showErrorPopupCommand;
            _overlayFactory = overlayFactory;
            _downloadResourceCommand = downloadResourceCommand;
            _createResourceCommand = createResourceCommand;
            _creditsVisitAnimator = creditsVisitAnimator;
            _coinsVisitAnimator = coinsVisitAnimator;
            _powerUpsVisitAnimator = powerUpsVisitAnimator;
            _rewardViewFactory = rewardViewFactory;
            _rewardsHandler = rewardsHandler;
            _metaChallengeResourcesPathResolver = metaChallengeResourcesPathResolver;
            _metaChallengeApi = metaChallengeApi;
            _metaChallengeAnalytics = metaChallengeAnalytics;
            _showPopupCommand = showPopupCommand;
            _errorHandler = errorHandler;
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
            _feedpostSharingCommand = feedpostSharingCommand;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
            _featureWorkflowProcessor = featureWorkflowProcessor;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _featureFactory = featureFactory;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _metaChallengeDataUpdater = metaChallengeDataUpdater;
        }

        /// <summary>
        /// All loading happens in OnStart, so initialization has nothing to do.
        /// </summary>
        protected override void OnInitialize() {
        }
        
        /// <summary>
        /// Opening sequence: each step that does not complete ends the controller before the next
        /// one starts, so the popup is never shown without its bundles and data.
        /// </summary>
        protected override async void OnStart() {
            GetMetaChallengeResponse metaChallengeResponse;
            // The spinner covers only the data fetch and is removed at the end of the using,
            // before the download and popup-creation steps, which show their own overlays.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay)) {
                OperationResult<GetMetaChallengeResponse> result = await GetMetaChallengeDataAsync();
                // This also covers the empty result GetMetaChallengeDataAsync returns when
                // StopToken is already set.
                if (result.IsCancelled) {
                    Cancel();
                    return;
                }

                metaChallengeResponse = result.Result;
            }

            // Maintenance responses skip field validation, so meta_challenge may be null here; the
            // controller triggers the maintenance feature and finishes without building the popup.
            if (metaChallengeResponse.is_maintenance) {
                await ShowUnderMaintenancePopupAsync();
                Complete(true);
                return;
            }

            // DownloadBundleAsync has already shown an error popup for each failed bundle while
            // the controller was alive, so this step only cancels.
            if (!await DownloadResourcesAsync()) {
                Cancel();
                return;
            }

            OperationResult<IMetaChallengePopup> createPopupResult = await CreatePopupAsync();
            if (createPopupResult.IsCancelled) {
                Cancel();
                return;
            }

            _popup = createPopupResult.Result;
            
            // Handlers are attached before the popup is shown and detached in OnStop.
            _popup.SpendClicked += OnSpendClicked;
            _popup.RulesClicked += OnRulesClicked;
            
            // Returns only after the popup closes; this call also completes the controller.
            await ShowMetaChallengeMiniGamePopupAsync(metaChallengeResponse.meta_challenge);
        }

        /// <summary>
        /// Cancels the popup and unsubscribes, so a later click cannot start a spend or rules
        /// sequence on a stopped controller.
        /// </summary>
        protected override void OnStop() {
            if (_popup != null) {
                _popup.Cancel();
                _popup.SpendClicked -= OnSpendClicked;
                _popup.RulesClicked -= OnRulesClicked;
            }
        }

        protected override void OnDispose() {
            _popup.DisposeIfNotNull();
        }

        /// <summary>
        /// async void event handler; ShowMetaChallengeRulesAsync hides the main popup's buttons
        /// while the rules page is open.
        /// </summary>
        private async void OnRulesClicked() {
            await ShowMetaChallengeRulesAsync();
        }

        /// <summary>
        /// Handles one spend: controls are disabled, the request runs while the pick animation
        /// plays, and the response is then applied. Controls are re-enabled only at the very end;
        /// every early return leaves them disabled because the controller is cancelled, completed
        /// or dead by then.
        /// </summary>
        private async void OnSpendClicked() {
            _popup.SetControlsDisabled(true);

            var executionStrategy = _executionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(ViewContext, StopToken)
                .ShowErrorPopupIfRecoverableException(60004, ViewContext, StopToken)
                .Build<SpendResponse>();

            // Started before the request so the animation and the network call overlap; it is
            // awaited only after the local data has been updated.
            Task playPickAnimationTask = _popup.PlayPickAnimationAsync();

            OperationResult<SpendResponse> operation =
                await executionStrategy.ExecuteAsync(CallSpendPointsAsync, StopToken);

            if (operation.IsCancelled) {
                Cancel();
                return;
            }

            SpendResponse spendResult = operation.Result;

            if (spendResult.is_maintenance) {
                await ShowUnderMaintenancePopupAsync();
                Complete(true);
                return;
            }
            
            // Reports a ReportableError through the error-popup handler and completes with false
            // rather than cancelling.
            if (spendResult.meta_challenge == null) {
                await _errorHandler.HandleWithErrorPopupAsync(
                    new ReportableError(60004, "meta_challenge field is null", null), 
                    ViewContext, 
                    StopToken);
                Complete(false);
                return;
            }
                                                                                                               
            // Stores the remaining point balance as the badge counter for this challenge's item;
            // for example, a balance of 3 after the spend sets the counter to 3.
            _featuredDocksBadgeDataRepository.UpdateCounter(ItemType.MetaChallenge, _parameters.Id, spendResult.meta_challenge.balance.points);

            // Updated before any animation is awaited, so the stored round and balance match the
            // server even if the controller stops during the animations below.
            UpdateData(spendResult);
            
            UpdateBalance(spendResult.meta_challenge);
            
            // The progress animation starts only after the pick animation, so the two never
            // overlap.
            await playPickAnimationTask;
            
            await _popup.SetAnimatedProgressAsync(spendResult.meta_challenge.progress);
            
            // The awaits above can outlive the controller; stopping here keeps the stage and round
            // steps from driving a cancelled popup.
            if (!IsControllerAlive) {
                return;
            }

            // This runs before UpdateStages, so the stage sequence reads _prizesRewards as built
            // from the previous state, which are the prizes the popup showed when the spend was
            // made.
            if (IsStageCompleted(spendResult)) {
                await ProcessStageCompleteAsync(spendResult);
            }

            // A completed round reloads everything through ProcessRoundCompleteAsync; otherwise
            // stages, _prizesRewards and the spend button are refreshed straight from this
            // response.
            if (spendResult.is_round_completed) {
                await ProcessRoundCompleteAsync(spendResult.is_event_completed);
            } else {
                UpdateStages(spendResult.meta_challenge);
                UpdateBalanceButton(spendResult.meta_challenge);
            }

            _popup.SetControlsDisabled(false);
        }

        /// <summary>
        /// Both conditions must hold: the response carries rewards and at least one stage is
        /// Completed. Rewards without a Completed stage, or a Completed stage without rewards, skip
        /// the stage sequence.
        /// </summary>
        private static bool IsStageCompleted(SpendResponse result) => 
            !result.rewards.IsNullOrEmpty() &&
            result.meta_challenge.progress.stages.Any(s => s.state == MetaChallengeStageState.Completed);

        private async Task ProcessStageCompleteAsync(SpendResponse spendResult) {
            // The last Completed stage is taken as the one just finished; for example, states
            // [Completed, Completed, Active] give index 1. IsStageCompleted guarantees at least
            // one match, so the index is never negative.
            int lastCompletedStageIndex = 
                spendResult.meta_challenge.progress.stages.LastIndexOf(s => s.state == MetaChallengeStageState.Completed);

            // Only rewards flagged as stage completion are collected with fly animations here;
            // every reward id is passed to the rewards handler later in the flow.
            RewardModel[] completeStageRewards =
                spendResult.rewards
                    .Select(r => r.ToModel())
                    .Where(r => r.IsMetaChallengeCompletion())
                    .ToArray();
            
            // True when any reward type is outside coins, credits and powerups; it pauses the
            // background sound around the general rewards handler step.
            bool isRoundCompleted = spendResult.rewards.Any(r => !r.type_id.In(RewardType.Coins, RewardType.Credits, RewardType.Powerups));

            long[] rewardsToHandle = spendResult.rewards.Select(r => r.Id).ToArray();

            RewardsHandlerSettings rewardsHandlerSettings = RewardsHandlerSettings.MetaChallengeRewardsHandlerSettings;

            // Attaches round-complete sharing for this challenge id to the chef starter pack
            // handling of the settings used below.
            rewardsHandlerSettings.ChefStarterPackRewardsHandleSettings.WithSharing(Feedpost.MetaChallengeRoundComplete(_parameters.Id));
            
            // A child view context scopes the popups opened by both rewards-handler calls and is
            // disposed once the flow ends.
            using (IViewContext rewardsViewContext = ViewContext.CreateChild()) {
                // The steps are chained in this order: fill the win panel with the stage's prize
                // models, show the stage-complete panel, collect the completion rewards, hide the
                // panel, run the rewards handler on all ids (with the sound paused when
                // isRoundCompleted), then animate the change to the next stage.
                await new Flow(StopToken, "ProcessStageCompleteAsyncFlow").WithTask(
                        () => _setupRewardsComponentCommand.ExecuteAsync(_popup.WinPanelComponent.RewardsComponent, _prizesRewards[lastCompletedStageIndex], StopToken)
                    ).WithTask(
                        () => _popup.CompleteStageShowAsync(lastCompletedStageIndex)
                    ).WithTask(
                        () => CollectRemainingRewardsAsync(completeStageRewards, lastCompletedStageIndex, rewardsViewContext)
                    ).WithTask(
                        () => _popup.CompleteStageHideAsync(lastCompletedStageIndex)
                    ).WithVoid(
                        _popup.StopBackgroundSound,
                        condition: isRoundCompleted
                    ).WithTask(
                        () => _rewardsHandler.HandleAsync(this, rewardsToHandle, rewardsHandlerSettings, rewardsViewContext)
                    ).WithVoid(
                        _popup.PlayBackgroundSound,
                        condition: isRoundCompleted
                    ).WithTask(
                        () => _popup.PlayChangeStageAnimationAsync(lastCompletedStageIndex)
                    )
                    .Run();
            }
        }

        /// <summary>
        /// Registers the top-panel animations before handing the rewards to the handler, then
        /// awaits the animations as well. The registrations are disposed only after both have
        /// finished, so they stay active for the whole collection.
        /// </summary>
        private async Task CollectRemainingRewardsAsync(RewardModel[] completeStageRewards, int lastCompletedStageIndex, IViewContext rewardsViewContext) {
            (IDisposable animationDisposable, Task animationsTask) = await RegisterTopPanelAnimationAsync(completeStageRewards, lastCompletedStageIndex);

            using (animationDisposable) {
                await _rewardsHandler.HandleAsync(
                    this,
                    completeStageRewards.Select(r => r.Id).ToArray(),
                    RewardsHandlerSettings.RemainingRewardsHandlerSettings,
                    rewardsViewContext
                );
                
                await animationsTask;
            }
        }

        /// <summary>
        /// Outside maintenance, each missing level throws, so callers can read
        /// meta_challenge.progress.stages and balance without null checks. Maintenance responses
        /// pass through unchecked, and rewards are never checked here.
        /// </summary>
        private async Task<SpendResponse> CallSpendPointsAsync() {
            SpendResponse response = await _metaChallengeApi.SpendAsync(_parameters.Id);

            if (!response.is_maintenance) {
                if (response.meta_challenge == null) {
                    throw new MetaChallengeBadResponseException("meta_challenge field is null.");
                }

                if (response.meta_challenge.progress == null) {
                    throw new MetaChallengeBadResponseException("meta_challenge.progress field is null.");
                }

                if (response.meta_challenge.progress.stages == null) {
                    throw new MetaChallengeBadResponseException("meta_challenge.progress.stages field is null.");
                }

                if (response.meta_challenge.balance == null) {
                    throw new MetaChallengeBadResponseException("meta_challenge.balance field is null.");
                }
            }

            return response;
        }

        /// <summary>
        /// Shows maintenance through the featured triggering system, using the meta-challenge open
        /// parameters narrowed to the maintenance sub type.
        /// </summary>
        private Task ShowUnderMaintenancePopupAsync() {
            TriggeringParams triggeringParams = PredefinedTriggeringParams
                .OpenMetaChallengeBuilder()
                .WithFeatureSubTypes(FeatureSubType.MetaChallengeMaintenance)
                .Build();
                
            return _featuredTriggeringSystem.TriggerAsync(triggeringParams, this);
        }

        /// <summary>
        /// Round end: the finish animation plays, the event-complete page appears if the whole
        /// event ended, then the round-complete page, and finally fresh state is fetched and the
        /// popup is rebuilt with animations. A false result from either page cancels the
        /// controller.
        /// </summary>
        private async Task ProcessRoundCompleteAsync(bool isEventCompleted) {
            await _popup.PlayFinishRoundAnimationAsync();
            
            if (isEventCompleted) {
                string compositionPath = _metaChallengeResourcesPathResolver.GetEventCompletePagePath(_parameters.Id);

                if (!await ShowCompletePopupWithOptionalSharingAsync(compositionPath)) {
                    Cancel();
                    return;
                }
            }

            string path = _metaChallengeResourcesPathResolver.GetRoundCompletePagePath(_parameters.Id);

            if (!await ShowCompletePopupWithOptionalSharingAsync(path)) {
                Cancel();
                return;
            }
            
            // The new round's stages and rewards come from a fresh fetch, not from the spend
            // response.
            OperationResult<GetMetaChallengeResponse> result = await GetMetaChallengeDataAsync();
            
            if (result.IsCancelled) {
                Cancel();
                return;
            }

            if (result.Result.is_maintenance) {
                await ShowUnderMaintenancePopupAsync();
                Complete(true);
                return;
            }

            MetaChallengeDto metaChallenge = result.Result.meta_challenge;

            // Passing true plays the round and prize transition animations before the shared
            // update steps.
            await BuildRoundUpdateFlow("ProcessRoundCompleteAsyncFlow", metaChallenge, true)
                .Run();
        }

        /// <summary>
        /// Reports the open, starts showing the popup, fills it through the round update flow,
        /// shows the rules as a tutorial when needed, and waits for the popup to close. The
        /// invisible overlay stays up for this whole method, including the close request and the
        /// features it triggers.
        /// </summary>
        private async Task ShowMetaChallengeMiniGamePopupAsync(MetaChallengeDto metaChallenge) {
            _metaChallengeAnalytics.ReportOpenMetaChallenge(_parameters.Source);
            
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay)) {
                // Read once into a local because ProcessTutorialShownAsync sets the config flag;
                // the step conditions are lambdas evaluated later, and without the local the
                // second step would see the changed value and be skipped.
                var isTutorialShown = IsTutorialShown;

                // Showing starts before the popup is filled; the flow awaits this task last, so
                // the method continues only after the popup closes.
                Task<OperationResult<Unit>> showPopupTask = 
                    _showPopupCommand.ShowPopupAsync<Unit>(
                        _popup,
                        ViewContext,
                        StopToken,
                        new MetaChallengeShowingBehavior(_popup)
                    );
                
                await BuildRoundUpdateFlow("ShowMetaChallengeMiniGamePopupAsyncFlow", metaChallenge, false)
                    .WithTask(ShowMetaChallengeRulesAsync, () => !isTutorialShown)
                    .WithTask(ProcessTutorialShownAsync, () => !isTutorialShown)
                    .WithTask(() => showPopupTask)
                    .Run();

                _metaChallengeAnalytics.ReportCloseMetaChallenge();
                
                // Skipped after stop, so no close request is sent and no features are triggered
                // for a stopped controller.
                if (IsControllerAlive) {
                    await TriggerMinigameExitAsync();
                }
                
                // Completes with true however the popup was closed; the Cancel and Complete calls
                // made during spends happen on their own paths.
                Complete(true);
            }
        }

        /// <summary>
        /// Tells the server the mini game was closed and triggers the features listed in the reply;
        /// a non-completed result skips triggering.
        /// </summary>
        private async Task TriggerMinigameExitAsync() {
            OperationResult<CloseMetaChallengeResponse> result = await _executionStrategyBuilderFactory()
                .ForSilentRequest(60011)
                .Build<CloseMetaChallengeResponse>()
                .ExecuteAsync(()=> _metaChallengeApi.CloseAsync(_parameters.Id), StopToken);

            if (!result.IsCompleted) {
                return;
            }

            FeatureModel[] features = _featureFactory.CreateManySafe(result.Result.features);
            // Triggered features open in a child context that is disposed as soon as triggering
            // finishes.
            using (IViewContext childContext = ViewContext.CreateChild()) {
                await _featuredTriggeringSystem.TriggerAsync(features, this, childContext);
            }
        }
        
        /// <summary>
        /// Marks the tutorial as shown on the config object before reporting the impression, so
        /// IsTutorialShown returns true for later reads.
        /// </summary>
        private Task ProcessTutorialShownAsync() {
            var gameConfig = _featuredSystemGameConfigs.MetaChallengeTutorialConfig;
            gameConfig.Config.IsTutorialShown = true;
            return _featureWorkflowProcessor.ProcessImpressionAsync(gameConfig.Feature.ImpressionModel, StopToken);
        }
        
        /// <summary>
        /// Only coins, credits and powerups have top-panel widgets. Each such reward registers an
        /// animation with the matching visit animator and collects that animator's Result task. The
        /// method returns one composite disposable for the registrations and a WhenAll over the
        /// collected tasks.
        /// </summary>
        private async Task<(IDisposable, Task)> RegisterTopPanelAnimationAsync(RewardModel[] rewards, int stageIndex) {
            var topPanelRewards = 
                rewards
                    .Where(r => r.Type.In(RewardType.Coins, RewardType.Credits, RewardType.Powerups))
                    .ToArray();

            // With no top-panel rewards, a null disposable and a completed task let the caller
            // keep the same using and await path.
            if (topPanelRewards.IsNullOrEmpty()) {
                return (Disposable.NullDisposable, Task.CompletedTask);
            }

            var animationDisposes = new List<IDisposable>(topPanelRewards.Length);
            var animationTasks = new List<Task>(topPanelRewards.Length);

            foreach (RewardModel topPanelReward in topPanelRewards) {
                // Position of this reward type in the stage's prize list, passed to the win
                // panel's fly animation; for example, prizes [Credits, Coins] give a Coins reward
                // index 1. A missing type (-1) or a null _prizesRewards falls back to 0.
                var topPanelRewardIndex = Math.Max(0, _prizesRewards?[stageIndex].IndexOf(r => r.Type == topPanelReward.Type) ?? 0);

                switch (topPanelReward.Type) {
                    case RewardType.Coins:
                        animationDisposes.Add(await _coinsVisitAnimator.RegisterAnimationAsync(view => PlayTopPanelAnimationAsync(topPanelReward, view, stageIndex, topPanelRewardIndex, _coinsVisitAnimator)));
                        animationTasks.Add(_coinsVisitAnimator.Result);
                        break;
                    case RewardType.Credits:
                        animationDisposes.Add(await _creditsVisitAnimator.RegisterAnimationAsync(view => PlayTopPanelAnimationAsync(topPanelReward, view, stageIndex, topPanelRewardIndex, _creditsVisitAnimator)));
                        animationTasks.Add(_creditsVisitAnimator.Result);
                        break;
                    case RewardType.Powerups:
                        animationDisposes.Add(await _powerUpsVisitAnimator.RegisterAnimationAsync(view => PlayTopPanelAnimationAsync(topPanelReward, view, stageIndex, topPanelRewardIndex, _powerUpsVisitAnimator)));
                        animationTasks.Add(_powerUpsVisitAnimator.Result);
                        break;
                }
            }
            
            return (
                new CompositeDisposable(animationDisposes.ToArray(animationTasks.Count)),
                Task.WhenAll(animationTasks)
            );
        }

        /// <summary>
        /// Builds the view on a background thread. If the controller died in the meantime, the
        /// finished view is disposed and the empty result used for cancellation elsewhere is
        /// returned instead.
        /// </summary>
        private async Task<OperationResult<IContentView>> CreateRewardViewAsync(RewardModel reward) {
            OperationResult<IContentView> rewardView = await AsyncOps.TryOnBackgroundThread(
                () => _rewardViewFactory.Create(reward, RewardDestination.MetaChallenge),
                StopToken);

            if (rewardView.IsCompleted && !IsControllerAlive) {
                rewardView.Result.Dispose();
                return new OperationResult<IContentView>();
            }
            
            return rewardView;
        }

        /// <summary>
        /// Creates WinRewardFlyCount views of the same reward as one batch. If the batch completes,
        /// the flight plays and the views are disposed in finally, even when the flight throws;
        /// otherwise the visit animator is cancelled so its Result does not stay pending.
        /// </summary>
        private async Task PlayTopPanelAnimationAsync<TVisitAnimator>(
            RewardModel reward,
            ICollectibleView widgetView,
            int stageIndex,
            int rewardIndex,
            IVisitAnimator<TVisitAnimator> visitAnimator
        ) where TVisitAnimator : ICollectibleView {
            OperationResult<IContentView[]> rewardsViewsOperation =
                await TransactionsFacade.CreateAllOrDisposeAsync(
                    StopToken,
                    Enumerable.Repeat(reward, WinRewardFlyCount)
                        .Select(CreateRewardViewAsync)
                        .WrapTasksWithFunc());

            if (rewardsViewsOperation.IsCompleted) {
                try {
                    await PlayTopPanelWidgetAnimationAsync(widgetView, rewardsViewsOperation.Result, stageIndex, rewardIndex);
                }
                finally {
                    rewardsViewsOperation.Result.ForEach(v => v.Dispose());
                }
            } else {
                visitAnimator.Cancel();
            }
        }

        /// <summary>
        /// Moves the top-panel widget into the controller's view for the flight and restores its
        /// parent, origin, position and draw order in finally, whether the animations finish, throw
        /// or are cancelled.
        /// </summary>
        private async Task PlayTopPanelWidgetAnimationAsync(ICollectibleView widgetView, IContentView[] rewardViews, int stageIndex, int rewardIndex) {
            ContainerNode parent = widgetView.Content.Parent as ContainerNode;
            Vector2D oldOrigin = widgetView.Content.TransformModel.Origin;
            Vector2D oldPosition = widgetView.Content.TransformModel.Position;
            int oldDrawOrder = widgetView.Content.DrawOrder;

            try {
                parent!.RemoveChild(widgetView);
                ViewContext.View.AddChild(widgetView);

                // The origin is half the widget's height on both axes; for example, a height of 60
                // gives origin (30, 30).
                var origin = new Vector2D(widgetView.Content.BoundingRect.Height / 2.0f, widgetView.Content.BoundingRect.Height / 2.0f);
                // Converts the old parent's world position into the view's local space and adds
                // the origin, offsetting the position by the same amount the origin moved.
                Vector2D position = ViewContext.View.TransformModel.InvertTransformVector(parent.TransformModel.WorldTransform.Position) + origin;

                widgetView.Content.TransformModel.Position = position;
                widgetView.Content.TransformModel.Origin = origin;

                // The widget's collect animation and the win panel flight run together, and both
                // end early on StopToken.
                await Task.WhenAll(
                        widgetView.CollectAnimationAsync(),
                        _popup.WinPanelComponent.FlyRewardAnimationAsync(stageIndex, rewardIndex, rewardViews, widgetView.Content, ViewContext.View, StopToken)
                    )
                    .WithFastCancellation(StopToken);

                await Task.Delay(HideTopPanelDelayMs)
                    .WithFastCancellation(StopToken);

            } catch (OperationCanceledException) {
                // After stop, the cancellation is swallowed so the restore in finally ends
                // quietly; while the controller is alive it is rethrown to the caller.
                if (IsControllerAlive) {
                    throw;
                }
            } finally {
                ViewContext.View.RemoveChild(widgetView);
                widgetView.Content.TransformModel.Origin = oldOrigin;
                widgetView.Content.TransformModel.Position = oldPosition;
                widgetView.Content.DrawOrder = oldDrawOrder;
                
                // The null-forgiving operator above means a widget with no ContainerNode parent
                // throws before the try body does anything.
                parent.AddChild(widgetView);
            }
        }
        
        /// <summary>
        /// Returns the empty result without sending a request when stop was already requested, so
        /// callers take their cancelled path.
        /// </summary>
        private Task<OperationResult<GetMetaChallengeResponse>> GetMetaChallengeDataAsync() {
            if (StopToken.IsCancellationRequested) {
                return Task.FromResult(new OperationResult<GetMetaChallengeResponse>());
            }
            return _executionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(ViewContext, StopToken)
                .ShowErrorPopupIfRecoverableException(60003, ViewContext, StopToken)
                .Build<GetMetaChallengeResponse>()
                .ExecuteAsync(CallGetMetaChallengeDataAsync, StopToken);
        }

        /// <summary>
        /// Same validation as CallSpendPointsAsync: outside maintenance, each missing level throws,
        /// and maintenance responses are returned unchecked.
        /// </summary>
        private async Task<GetMetaChallengeResponse> CallGetMetaChallengeDataAsync() {
            GetMetaChallengeResponse response = await _metaChallengeApi.GetDataAsync(_parameters.Id);

            if (!response.is_maintenance) {
                if (response.meta_challenge == null) {
                    throw new MetaChallengeBadResponseException("meta_challenge field is null.");
                }

                if (response.meta_challenge.progress == null) {
                    throw new MetaChallengeBadResponseException("meta_challenge.progress field is null.");
                }

                if (response.meta_challenge.progress.stages == null) {
                    throw new MetaChallengeBadResponseException("meta_challenge.progress.stages field is null.");
                }

                if (response.meta_challenge.balance == null) {
                    throw new MetaChallengeBadResponseException("meta_challenge.balance field is null.");
                }
            }

            return response;
        }

        private async Task UpdateStageRewardsAsync(MetaChallengeDto metaChallenge) {
            // Only the shorter of the two lists is filled; for example, 4 stage components and 3
            // server stages configure 3 components, and server stages beyond the component count
            // are not shown.
            int count = Math.Min(_popup.StageComponents.Length, metaChallenge.progress.stages.Length);

            for (var i = 0; i < count; i++) {
                RewardModel[] firstStageRewardsModels = 
                    metaChallenge
                        .progress.stages[i]
                        .rewards
                        .Select(s => s.ToModel())
                        .ToArray();
                
                await _setupRewardsComponentCommand.ExecuteAsync(
                    _popup.StageComponents[i].RewardsComponent, 
                    firstStageRewardsModels, 
                    StopToken);
                
                // Stops between stages once the controller is dead, leaving the remaining
                // components untouched.
                if (IsControllerDead) {
                    return;
                }
            }
        }

        /// <summary>
        /// Sets the dashboard instruction text from the header title and fills the dashboard
        /// rewards component with the header's reward models.
        /// </summary>
        private Task UpdateHeaderDataAsync(MetaChallengeHeaderDto dto) {
            RewardModel[] headerRewardsModels = 
                dto.rewards
                    .Select(s => s.ToModel())
                    .ToArray(dto.rewards.Length);

            _popup.DashboardComponent.SetInstructionsText(dto.title);

            return _setupRewardsComponentCommand.ExecuteAsync(
                _popup.DashboardComponent.DashboardRewardsComponent,
                headerRewardsModels,
                StopToken
            );
        }

        /// <summary>
        /// Rebuilds _prizesRewards from every stage's rewards, keeping stage order, then pushes the
        /// main rewards and progress for the stages to the popup.
        /// </summary>
        private void UpdateStages(MetaChallengeDto data) {
            MetaChallengeStageDto[] stages = data.progress.stages;

            _prizesRewards =
                stages
                    .Select(s => 
                        s
                            .rewards
                            .Select(r => 
                                r.ToModel())
                            .ToArray(s.rewards.Length))
                    .ToArray(stages.Length);
                        
            _popup.SetStageMainRewards(data.progress);
            _popup.SetStageProgress(data.progress);
        }

        private void UpdateBalance(MetaChallengeDto data) {
            _popup.SetBalance(data.balance);
        }

        /// <summary>
        /// Spending is allowed only while some stage is Active and the balance is positive; for
        /// example, 0 points disables the button even when a stage is Active.
        /// </summary>
        private void UpdateBalanceButton(MetaChallengeDto data) {
            bool isActive = data.progress.stages.Any(s => s.state == MetaChallengeStageState.Active);
            _popup.SetSpendButtonActive(isActive && data.balance.points > 0);
        }

        /// <summary>
        /// The main popup's buttons are hidden while the rules page is open in a child context, and
        /// restored after it closes.
        /// </summary>
        private async Task ShowMetaChallengeRulesAsync() {
            using (IViewContext rulesViewContext = ViewContext.CreateChild()) {
                var rulesContentPath = _metaChallengeResourcesPathResolver.GetRulesPagePath(_parameters.Id);
                
                _metaChallengeAnalytics.ReportOpenMetaChallengeRules();
                
                _popup.HideButtons();
                
                await _showPopupCommand.CreateAndShowPopupAsync<IMetaChallengeRulesPopup, Unit>(
                    rulesContentPath,
                    rulesViewContext,
                    StopToken,
                    showingBehavior: new MetaChallengeRulesShowingBehavior()
                );
                
                _popup.ShowButtons();
                
                _metaChallengeAnalytics.ReportCloseMetaChallengeRules();
            }
        }

        /// <summary>
        /// Returns a flow that has not started, so callers can add steps and must call Run. The
        /// steps read metaChallenge only when they execute. The shared tail always runs in this
        /// order: header, stages (which also rebuild _prizesRewards), the timer only when
        /// finish_timer is set, balance, then the spend button.
        /// </summary>
        private Flow BuildRoundUpdateFlow(string flowName, MetaChallengeDto metaChallenge, bool animateViews) {
            Flow flow = new Flow(StopToken, flowName);
            if (animateViews) {
                // Stage rewards are filled between the round animation and the prizes animation,
                // so the prizes animation plays on the new content.
                flow
                    .WithTask(() => _popup.PlayRoundUpdateAnimationAsync())
                    .WithTask(() => UpdateStageRewardsAsync(metaChallenge))
                    .WithTask(() => _popup.PlayPrizesUpdateAnimationAsync(metaChallenge.progress.stages))
                    .WithTask(() => _popup.DashboardComponent.PlayRoundUpdateAnimationAsync(
                        metaChallenge.rounds_info.current_round_number,
                        metaChallenge.rounds_info.max_round_number));
            } else {
                flow
                    .WithTask(() => UpdateStageRewardsAsync(metaChallenge))
                    .WithVoid(() =>
                        _popup.DashboardComponent.UpdateRound(
                            metaChallenge.rounds_info.current_round_number,
                            metaChallenge.rounds_info.max_round_number));
            }

            return flow
                .WithTask(() => UpdateHeaderDataAsync(metaChallenge.progress.header))
                .WithVoid(() => UpdateStages(metaChallenge))
                .WithVoid(() => _popup.DashboardTimerComponent.SetStartTime(metaChallenge.finish_timer!.Value),
                    condition: metaChallenge.finish_timer != null)
                .WithVoid(() => UpdateBalance(metaChallenge))
                .WithVoid(() => UpdateBalanceButton(metaChallenge));
        }

        private async Task<bool> DownloadResourcesAsync() {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay)) {
                // & on bools evaluates both operands, so all three downloads run even after one
                // fails and each failure shows its own popup; the result is true only if all three
                // succeeded.
                var isDownloaded = await DownloadBundleAsync(_metaChallengeResourcesPathResolver.GetMainPagePath(_parameters.Id).GetContentNodeKey()) &
                                   await DownloadBundleAsync(_metaChallengeResourcesPathResolver.GetRulesPagePath(_parameters.Id).GetContentNodeKey()) &
                                   await DownloadBundleAsync(
                                       _metaChallengeResourcesPathResolver.GetRoundCompletePagePath(_parameters.Id).GetContentNodeKey());

                return isDownloaded;
            }
        }

        private async Task<bool> DownloadBundleAsync(string bundleId) {
            bool isDownloaded = await _downloadResourceCommand.DownloadAsync(
                bundleId,
                DownloadSettings.Default,
                ViewContext,
                StopToken);

            // The error popup is logged and shown only while the controller is alive; a download
            // that fails because of stop returns false without a popup.
            if (!isDownloaded && IsControllerAlive) {
                Log.Error($"Can't load bundle: {bundleId}, For details, see the error: {15001}.");
                await _showErrorPopupCommand.ExecuteAsync(15001, ViewContext, StopToken);
            }

            return isDownloaded;
        }
        
        private async Task<OperationResult<IMetaChallengePopup>> CreatePopupAsync() {
            // The spinner covers popup creation only and is removed before the popup is filled and
            // shown.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay)) {
                return await _createResourceCommand.ExecuteAsync<IMetaChallengePopup>(
                    _metaChallengeResourcesPathResolver.GetMainPagePath(_parameters.Id),
                    DownloadSettings.Default,
                    ViewContext,
                    StopToken);
            }
        }

        /// <summary>
        /// Returns false when creation is cancelled, when StopToken fires while the rewards are
        /// being filled, or when sharing finishes after stop. A cancelled show or a plain close
        /// returns true, so the caller goes on to the next step.
        /// </summary>
        private async Task<bool> ShowCompletePopupWithOptionalSharingAsync(string path) {
            using (var viewContext = ViewContext.CreateChild()) {
                // Captured once so creation, filling, showing and the final check all use the same
                // token.
                var stopToken = StopToken;
                OperationResult<IMetaChallengeCompletePopup> popupCreatingResult =
                    await _showPopupCommand.CreatePopupAsync<IMetaChallengeCompletePopup, MetaChallengeCompletePopupResult>(
                        path,
                        viewContext,
                        stopToken,
                        OverlaySettings.DefaultFadeOverlay);

                if (popupCreatingResult.IsCancelled) {
                    return false;
                }
                
                var popup = popupCreatingResult.Result;
                var popupRewardsComponent = popup.RewardsComponent;
                if (popupRewardsComponent != null) {
                    // Fills the popup's rewards component, when the page has one, with the last
                    // stage's prize models.
                    await _setupRewardsComponentCommand.ExecuteAsync(popupRewardsComponent, _prizesRewards.Last(), stopToken);
                    if (stopToken.IsCancellationRequested) {
                        return false;
                    }
                }

                
                OperationResult<MetaChallengeCompletePopupResult> operationResult =
                    await _showPopupCommand.ShowPopupAsync<MetaChallengeCompletePopupResult>(
                        popup,
                        viewContext,
                        stopToken,
                        ShowingBehaviors.NoTapOutsideNoFade);

                // Sharing runs only when the popup returns CloseAndShare; the feed post is for
                // this challenge's round completion.
                if (!operationResult.IsCancelled &&
                    operationResult.Result == MetaChallengeCompletePopupResult.CloseAndShare) {
                    await _feedpostSharingCommand.ExecuteAsync(this, Feedpost.MetaChallengeRoundComplete(_parameters.Id));
                    return !stopToken.IsCancellationRequested;
                }
            }

            return true;
        }

        /// <summary>
        /// Pushes round progress and the point balance to the data updater on every spend. The next
        /// round is pushed only when the round completed, and the final rewards only when the event
        /// completed.
        /// </summary>
        private void UpdateData(SpendResponse spendResponse) {
            _metaChallengeDataUpdater.UpdateCurrentRound(
                spendResponse.meta_challenge.progress.round_progress, 
                spendResponse.meta_challenge.balance.points);

            if (spendResponse.is_round_completed)
            {
                _metaChallengeDataUpdater.UpdateNextRound(
                    new MetaChallengeRoundModel(
                        spendResponse.meta_challenge.rounds_info.current_round_number,
                        spendResponse.meta_challenge.rounds_info.max_round_number,
                        spendResponse.meta_challenge.progress.current_rewards.SelectArray(r => r.ToModel()))
                );
            }

            if (spendResponse.is_event_completed) {
                _metaChallengeDataUpdater.UpdateFinalRewards(spendResponse.meta_challenge.progress.final_rewards.SelectArray(r => r.ToModel()));
            }
        }
    }
}
