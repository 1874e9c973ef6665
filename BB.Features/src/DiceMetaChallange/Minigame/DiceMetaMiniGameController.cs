/*
 * Runs one dice meta-challenge minigame session, from loading its views to completion. OnStart
 * loads the sounds scene, the minigame view and the out-of-dice tooltip through the views factory.
 * It stops early if either of the first two loads is cancelled or the model's tile count differs
 * from the view's. Otherwise it builds the game, wires the game's events to handlers here and
 * awaits ShowGameAsync, which queues show, optional tutorial, mission-map, play and hide steps in
 * a Flow. Afterwards it reports close analytics, detaches the handlers and completes with
 * Unit.Nothing, while OnStop disposes whatever views were loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories;
using BB.Features.DiceMetaChallange.Minigame.TierRewards;
using BB.Features.DiceMetaChallange.Minigame.Tutorial;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.MetaChallenge.Common;
using BB.Features.MetaChallenge.Common.Analytics;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.Video;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using BB.Utils;
using ContentSystem.Scenes;
using Core.Utils;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Sprites;

namespace BB.Features.DiceMetaChallange.Minigame
{
    /// <summary>
    /// Completes with Unit once the minigame flow ends; the challenge id, model and open source
    /// come from Parameters and stay fixed for the controller's life.
    /// </summary>
    internal class DiceMetaMiniGameController : ControllerWithResultBase<Unit>
    {
        private readonly Func<DiceMetaMinigameModel, IDiceMetaMiniGameView, IDiceMetaMiniGame> _gameFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly DiceMetaMinigameModel _gameModel;
        private readonly IDiceMetaViewsFactory _diceMetaViewsFactory;
        private readonly IErrorHandler _errorHandler;
        private readonly IDiceMetaSoundPlayer _diceMetaSoundPlayer;
        private readonly IMetaChallengeEventDispatcher _metaChallengeEventDispatcher;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IDiceMetaInfoProvider _diceMetaInfoProvider;
        private readonly IFeatureWorkflowProcessor _featureWorkflowProcessor;
        /// <summary>
        /// Both config entities are read once at construction, and each is only acted on when
        /// IsAvailable is true and its metaChallengeId matches this challenge.
        /// </summary>
        private readonly GameConfigEntity<MetaChallengeTutorialConfig> _tutorialConfigEntity;
        private readonly GameConfigEntity<DiceMetaMissionMapConfig> _missionMapConfigEntity;
        private readonly OpenMetaChallengeSource _openSource;
        private readonly int _metaChallengeId;
        private IDiceMetaMiniGameView _gameView;
        private IContentView _soundsScene;
        private IOutOfDiceTooltip _outOfDiceTooltip;
        private readonly IMetaChallengeAnalytics _metaChallengeAnalytics;
        /// <summary>
        /// Set on the first last-dice event, so the featured system is triggered at most once per
        /// controller and later last-dice events show the tooltip instead.
        /// </summary>
        private bool _featuredSystemTriggered;

        public DiceMetaMiniGameController(Parameters parameters, 
            Func<DiceMetaMinigameModel, IDiceMetaMiniGameView, IDiceMetaMiniGame> gameFactory,
            IShowPopupCommand showPopupCommand, 
            ICreateControllerCommand createControllerCommand, 
            IDiceMetaViewsFactory diceMetaViewsFactory, 
            IErrorHandler errorHandler, 
            IDiceMetaSoundPlayer diceMetaSoundPlayer,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IFeaturedSystemGameConfigs featuredSystemGameConfigs,
            IDiceMetaInfoProvider diceMetaInfoProvider,
            IFeatureWorkflowProcessor featureWorkflowProcessor,
            IMetaChallengeEventDispatcher metaChallengeEventDispatcher,
            IMetaChallengeAnalytics metaChallengeAnalytics,
            IRewardsHandler rewardsHandler,
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _gameFactory = gameFactory;
            _showPopupCommand = showPopupCommand;
            _createControllerCommand = createControllerCommand;
            _metaChallengeId = parameters.MetaChallengeId;
            _gameModel = parameters.MinigameModel;
            _openSource = parameters.OpenSource;
            _diceMetaViewsFactory = diceMetaViewsFactory;
            _errorHandler = errorHandler;
            _diceMetaSoundPlayer = diceMetaSoundPlayer;
            _metaChallengeEventDispatcher = metaChallengeEventDispatcher;
            _metaChallengeAnalytics = metaChallengeAnalytics;
            _rewardsHandler = rewardsHandler;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _diceMetaInfoProvider = diceMetaInfoProvider;
            _featureWorkflowProcessor = featureWorkflowProcessor;
            _tutorialConfigEntity = featuredSystemGameConfigs.MetaChallengeTutorialConfig;
            _missionMapConfigEntity = featuredSystemGameConfigs.DiceMetaMissionMapConfig;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }
        
        protected override async void OnStart()
        {
            // Sounds load first so the sound player has its container before the game view or the
            // game exist; a cancelled load returns before any game is built.
            var soundsSceneTask = await _diceMetaViewsFactory.CreateSoundsSceneViewAsync(StopToken);
            if (soundsSceneTask.IsCancelled) return;
            _soundsScene = soundsSceneTask.Result;
            var diceMetaSoundsContainer = new SoundsContainer(_soundsScene, "DiceMetaSounds");
            _diceMetaSoundPlayer.SetSoundsContainer(diceMetaSoundsContainer);
            
            var gameViewTask = await _diceMetaViewsFactory.CreateMinigameViewAsync(StopToken);
            if (gameViewTask.IsCancelled) return;
            _gameView = gameViewTask.Result;
            // The skin must have exactly as many tiles as the model; for example, 24 model tiles
            // against a 20-tile view reports DiceMetaDataDoesntMatchSkin and no game is built.
            if (_gameModel.TilesCount != _gameView.TilesCount)
            {
                _errorHandler.Handle(
                    new ReportableError(Errors.DiceMetaDataDoesntMatchSkin, string.Empty, null));
                return;
            }
            // Unlike the other two loads, a cancelled tooltip load does not stop OnStart;
            // _outOfDiceTooltip stays null and OnLastDiceUsedAsync and OnStop skip it through
            // null-conditional calls.
            var outOfDiceTooltipTask = await _diceMetaViewsFactory.CreateOutOfDiceTooltipAsync(StopToken);
            if (!outOfDiceTooltipTask.IsCancelled)
            {
                _outOfDiceTooltip = outOfDiceTooltipTask.Result;
            }
            // Handlers are attached before the game is shown so that events fired while it is
            // shown or played reach this controller.
            IDiceMetaMiniGame game = _gameFactory(_gameModel, _gameView);
            game.MaintenanceActivated.Fired += OnMaintenanceActivatedAsync;
            game.LastDiceUsed.Fired += OnLastDiceUsedAsync;
            game.TutorialActivated.Fired += OnTutorialActivatedAsync;
            game.DiceUsed += OnDiceUsed;
            game.CollectMissionRewards.Fired += OnCollectMissionRewardsAsync;
            game.MapOpened.Fired += OnMapOpenedAsync;
            game.GetMinigameDataTriggered.Fired += OnGetMinigameDataTriggeredAsync;
            
            // Open and close analytics bracket the whole flow, including the tutorial and
            // mission-map steps.
            _metaChallengeAnalytics.ReportOpenMetaChallenge(_openSource);
            await ShowGameAsync(game);
            _metaChallengeAnalytics.ReportCloseMetaChallenge();
            
            // Detached once the flow has finished, so the game instance no longer holds handlers
            // of this controller.
            game.GetMinigameDataTriggered.Fired -= OnGetMinigameDataTriggeredAsync;
            game.MapOpened.Fired -= OnMapOpenedAsync;
            game.DiceUsed -= OnDiceUsed;
            game.CollectMissionRewards.Fired -= OnCollectMissionRewardsAsync;
            game.MaintenanceActivated.Fired -= OnMaintenanceActivatedAsync;
            game.LastDiceUsed.Fired -= OnLastDiceUsedAsync;
            game.TutorialActivated.Fired -= OnTutorialActivatedAsync;
            Complete(Unit.Nothing);
        }

        /// <summary>
        /// Shows the mission map and then awaits the mission-completed impression, but only when
        /// the map config is available and targets _metaChallengeId from Parameters; otherwise it
        /// does nothing. It runs both as a flow step with _gameModel and whenever the game fires
        /// GetMinigameDataTriggered.
        /// </summary>
        private async Task OnGetMinigameDataTriggeredAsync(DiceMetaMinigameModel model)
        {
            if (_missionMapConfigEntity.IsAvailable && _missionMapConfigEntity.Config.metaChallengeId == _metaChallengeId)
            {
                await OnMapOpenedAsync(model);
                await SendMissionCompletedImpressionAsync();
            }
        }

        private async Task OnMapOpenedAsync(DiceMetaMinigameModel model)
        {
            // The token is captured once so the load, the configuration and the show all observe
            // the same token.
            var stopToken = StopToken;
            var mapPopupTask = await _diceMetaViewsFactory.CreateRewardsMapViewAsync(stopToken);
            if (mapPopupTask.IsCancelled) return;
            // The child context and the popup are disposed when the method returns, after
            // ShowPopupAsync's task ends.
            using var context = ViewContext.CreateChild();
            using var popUp = mapPopupTask.Result;
            await ConfigureMapPopupAsync(model, popUp, stopToken);
            // ConfigureMapPopupAsync returns early on cancellation without signalling it, so the
            // token is checked again here to keep a partly configured popup from being shown.
            if (stopToken.IsCancellationRequested)
            {
                return;
            }
            await _showPopupCommand.ShowPopupAsync(popUp, context, stopToken, ShowingBehaviors.DefaultNoTapOutside);
        }

        /// <summary>
        /// Walks tiers 1..N, where N is the number of item plates, using 1-based tier numbers for
        /// the popup and 0-based indices into Tooltips and TierRewards, which must each hold at
        /// least N entries. For example, with 5 plates and current tier 3, tier 1 uses Tooltips[0]
        /// and TierRewards[0], and every plate and tooltip receives current tier 3.
        /// </summary>
        private async Task ConfigureMapPopupAsync(DiceMetaMinigameModel model, ITierRewardsPopup popUp, CancellationToken stopToken)
        {
            var currentTier = model.TiersProgress.CurrentTierNumber;
            for (var tier = 1; tier <= popUp.ItemPlates.Count; tier++)
            {
                var tooltip = popUp.Tooltips[tier - 1];
                popUp.UpdateTierPlateState(tier, currentTier);
                tooltip.Configure(currentTier);
                // Each tier's rewards are set up one after another; a cancellation stops the loop
                // and leaves the later tiers unconfigured.
                await _setupRewardsComponentCommand.ExecuteAsync(tooltip.RewardsComponent, model.TierRewards[tier - 1],
                    stopToken);
                if (stopToken.IsCancellationRequested)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Passes only the reward ids, in the collection's enumeration order, to the rewards
        /// handler with the meta-challenge settings, under a child view context that is disposed
        /// when handling ends.
        /// </summary>
        private async Task OnCollectMissionRewardsAsync(IReadOnlyCollection<RewardModel> rewards)
        {
            using var rewardsContext = ViewContext.CreateChild();
            var rewardId = rewards.Select(r => r.Id).ToArray(rewards.Count);
            await _rewardsHandler.HandleAsync(this, rewardId, RewardsHandlerSettings.MetaChallengeRewardsHandlerSettings, rewardsContext);
        }

        private void OnDiceUsed(int value)
        {
            // Each dice use takes value points from the challenge id given by the info provider,
            // not from the _metaChallengeId parameter.
            _metaChallengeEventDispatcher.TakePoints(_diceMetaInfoProvider.MetaChallengeId, value);
        }

        /// <summary>
        /// Disposes whatever OnStart managed to load; the view and the sounds scene are set to null
        /// so a repeated call skips them.
        /// </summary>
        protected override void OnStop()
        {
            if (_gameView != null)
            {
                _gameView.Dispose();
                _gameView = null;
            }

            if (_soundsScene != null)
            {
                _soundsScene.Dispose();
                _soundsScene = null;
            }

            _outOfDiceTooltip?.Dispose();
        }

        protected override void OnDispose()
        {
        }

        private Task ShowGameAsync(IDiceMetaMiniGame game)
        {
            var showingBehavior = new GenericShowingBehavior
            {
                ShowOptions = ShowingBehaviorOptions.ShowWhileIgnoringInputManager
                              | ShowingBehaviorOptions.ShowWhileIgnoringParentState
                              | ShowingBehaviorOptions.SafeAreaVisible,
                SnapshotSettings = new SnapshotSettings(blurId: 0, alpha: 0, autoOffBlurWithAlpha: true)
            };
            // Steps are added in this order: show, optional tutorial with impression, mission-map
            // check, play, hide; the task returned by Run is what OnStart awaits before reporting
            // close.
            var flow = new Flow(StopToken, "DiceMetaMiniGameFlow")
                .WithTask(() => game.ShowAsync(ViewContext, showingBehavior, StopToken));
            // The tutorial condition is evaluated once, when the flow is built, not when the step
            // is reached.
            if (CheckIsNeedShowTutorial())
            {
                flow.WithTask(()=> ShowTutorialAsync(true));
            }
            flow.WithTask(() => OnGetMinigameDataTriggeredAsync(_gameModel))
                .WithTask(() => game.PlayGameAsync(StopToken))
                .WithTask(game.HideAsync);
            return flow.Run();
        }

        private Task OnMaintenanceActivatedAsync()
        {
            // Triggers open-meta-challenge featured content narrowed to the maintenance subtype,
            // passing this controller to the triggering system.
            var triggeringParams = PredefinedTriggeringParams.OpenMetaChallengeBuilder()
                .WithFeatureSubTypes(new[] { FeatureSubType.MetaChallengeMaintenance })
                .Build();
            return _featuredTriggeringSystem.TriggerAsync(triggeringParams, this);
        }

        /// <summary>
        /// The first call triggers the dice meta-challenge featured content; each later call shows
        /// the out-of-dice tooltip at the view's placeholder if the tooltip was loaded.
        /// </summary>
        private Task OnLastDiceUsedAsync()
        {
            if (!_featuredSystemTriggered)
            {
                _featuredSystemTriggered = true;
                var triggeringParams = PredefinedTriggeringParams.DiceMetaChallengeBuilder().Build();
                return _featuredTriggeringSystem.TriggerAsync(triggeringParams, this);
            }

            _outOfDiceTooltip?.Show(_gameView.OutOfDicePlaceholder);
            return Task.CompletedTask;
        }

        /// <summary>
        /// A tutorial opened from inside the game sends no impression, so IsTutorialShown is left
        /// unchanged.
        /// </summary>
        private Task OnTutorialActivatedAsync()
        {
            return ShowTutorialAsync();
        }

        private async Task ShowTutorialAsync(bool sendImpression = false)
        {
            // A cancelled load returns before any rules analytics are reported.
            var tutorialPopupTask = await _diceMetaViewsFactory.CreateTutorialViewAsync(StopToken);
            if (tutorialPopupTask.IsCancelled) return;
            _metaChallengeAnalytics.ReportOpenMetaChallengeRules();
            using (var context = ViewContext.CreateChild())
            using (var popUp = tutorialPopupTask.Result)
            {
                // The popup is handed to a VideoPopupController created under a child context;
                // both the popup and the context are disposed once that call completes.
                await _createControllerCommand.CreateAndAddControllerAsync<VideoPopupController, VideoPopupController.Parameters, Unit>(this, new VideoPopupController.Parameters(popUp), viewContext: context);
            }
            if (sendImpression)
            {
                SendTutorialShownImpression();
            }
            _metaChallengeAnalytics.ReportCloseMetaChallengeRules();
        }
        
        /// <summary>
        /// True only when the tutorial config is available, targets the info provider's challenge
        /// id and is not yet marked as shown.
        /// </summary>
        private bool CheckIsNeedShowTutorial()
        {
            return _tutorialConfigEntity.IsAvailable
                   && _tutorialConfigEntity.Config.metaChallengeId == _diceMetaInfoProvider.MetaChallengeId
                   && !_tutorialConfigEntity.Config.IsTutorialShown;
        }
        
        private void SendTutorialShownImpression()
        {
            // The flag is set before the impression is sent, so CheckIsNeedShowTutorial returns
            // false from then on; the impression task is not awaited.
            _tutorialConfigEntity.Config.IsTutorialShown = true;
            _featureWorkflowProcessor.ProcessImpressionAsync(_tutorialConfigEntity.Feature.ImpressionModel, StopToken).AvoidUnobserved();
        }
        
        private Task SendMissionCompletedImpressionAsync()
        {
            // Unlike the tutorial impression, this task is awaited by
            // OnGetMinigameDataTriggeredAsync.
            return _featureWorkflowProcessor.ProcessImpressionAsync(_missionMapConfigEntity.Feature.ImpressionModel, StopToken);
        }
        
        /// <summary>
        /// Carries the challenge id, the analytics open source and the minigame model into the
        /// controller's constructor.
        /// </summary>
        internal class Parameters
        {
            public readonly OpenMetaChallengeSource OpenSource;
            public readonly DiceMetaMinigameModel MinigameModel;
            public readonly int MetaChallengeId;

            public Parameters(int metaChallengeId, OpenMetaChallengeSource openSource, DiceMetaMinigameModel minigameModel)
            {
                MetaChallengeId = metaChallengeId;
                OpenSource = openSource;
                MinigameModel = minigameModel;
            }
        }
    }
}
