/*
 * Runs the lobby popup of a save-up game: it loads the lobby from the server, builds and shows the
 * popup, wires the rules, castle and map buttons, and runs games by creating a child game
 * controller. Every server reply goes through ProcessApiCallAsync, which turns a non-success
 * status into a close request, feature popups or a tooltip. _lobbyModel holds the current lobby
 * state. It starts from the loaded data and is replaced by the lobby each finished game returns.
 * Castle and top-widget setup read it, along with the progress pass kept in the aggregate cache.
 * Handlers subscribed in OnViewCreatedAsync are removed in OnViewDisposing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Infra.Coordinators;
using BB.Features.PickCrab.Common;
using BB.Features.PickCrab.Common.Models.Game;
using BB.Features.PickCrab.Common.Models.Lobby;
using BB.Features.PickCrab.Game;
using BB.Features.PickCrab.Game.Communication;
using BB.Features.PickCrab.Game.Resources.Popups;
using BB.Features.PickCrab.Lobby.Communication;
using BB.Features.PickCrab.Lobby.Resources;
using BB.Features.PickCrab.Lobby.Resources.Components;
using BB.Features.PickCrab.Lobby.Resources.Popups;
using BB.Features.PickCrab.Lobby.Resources.Views;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Utils;
using BB.Features.Shared.Common;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Commands;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Utils.Showing;
using BB.Features.Views.Components;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;

namespace BB.Features.PickCrab.Lobby
{
    internal class PickCrabLobbyController : SaveUpPopupViewControllerBase<PickCrabOpenLobbyModel, IPickCrabLobbyPopupView, Unit>
    {
        /// <summary>
        /// Identifies the save-up game by id and where it was opened from; only Id is read in this
        /// controller.
        /// </summary>
        public class Parameters
        {
            public readonly int Id;
            public readonly SaveUpGameSource Source;

            public Parameters(int saveUpId, SaveUpGameSource source)
            {
                Id = saveUpId;
                Source = source;
            }
        }

        private readonly Parameters _parameters;
        private readonly IPickCrabLobbyCommunicationService _communicationService;
        private readonly IPickCrabLobbyViewFactory _viewFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly Func<ShowingBehaviorFactory> _showingBehaviorFactoryResolver;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IPickCrabGameCommunicationService _gameCommunicationService;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IPickCrabDataUpdater _pickCrabDataUpdater;
        private readonly IPickCrabDataProvider _pickCrabDataProvider;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly ICreateProgressPassControllerCommand _createProgressPassControllerCommand;
        private readonly IAggregateCache _aggregateCache;

        /// <summary>
        /// Created in OnViewCreatedAsync and disposed in OnViewDisposing, so the popup's background
        /// music lasts only as long as its view.
        /// </summary>
        private IMusicPlaybackRegistration _musicPlaybackRegistration;

        /// <summary>
        /// Current lobby state; ProcessGameResultAsync replaces it with the lobby returned by each
        /// finished game, and castle setup always reads from here rather than from Data.Lobby.
        /// </summary>
        private PickCrabLobbyModel _lobbyModel;

        public PickCrabLobbyController(
            Parameters parameters,
            IPickCrabLobbyCommunicationService communicationService,
            IPickCrabLobbyViewFactory viewFactory,
            IShowPopupCommand showPopupCommand,
            Func<ShowingBehaviorFactory> showingBehaviorFactoryResolver,
            IOverlayFactory overlayFactory,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            ICreateControllerCommand createControllerCommand,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IPickCrabGameCommunicationService gameCommunicationService,
            IRewardsHandler rewardsHandler,
            IPickCrabDataUpdater pickCrabDataUpdater,
            IPickCrabDataProvider pickCrabDataProvider,
            IMusicCoordinator musicCoordinator,
            ICreateProgressPassControllerCommand createProgressPassControllerCommand,
            IAggregateCache aggregateCache
        )
        {
            _parameters = parameters;
            _communicationService = communicationService;
            _viewFactory = viewFactory;
            _showPopupCommand = showPopupCommand;
            _showingBehaviorFactoryResolver = showingBehaviorFactoryResolver;
            _overlayFactory = overlayFactory;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _createControllerCommand = createControllerCommand;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _gameCommunicationService = gameCommunicationService;
            _rewardsHandler = rewardsHandler;
            _pickCrabDataUpdater = pickCrabDataUpdater;
            _pickCrabDataProvider = pickCrabDataProvider;
            _musicCoordinator = musicCoordinator;
            _createProgressPassControllerCommand = createProgressPassControllerCommand;
            _aggregateCache = aggregateCache;
        }

        protected override Task<IOperationResult<PickCrabOpenLobbyModel>> LoadDataAsync()
        {
            // The server call is wrapped so that expiry, maintenance or missing points never reach
            // the base class as data; those cases give an empty result instead.
            return ProcessApiCallAsync(_communicationService.OpenLobbyAsync(_parameters.Id, ViewContext, StopToken));
        }

        protected override async Task<IOperationResult<IPickCrabLobbyPopupView>> CreateViewAsync()
        {
            // The game data is pushed to the shared updater before the view is built.
            _pickCrabDataUpdater.UpdateData(Data.GameData);
            IOperationResult<IPickCrabLobbyPopupView> popupViewResult = await _viewFactory.CreateLobbyPopupViewAsync(ViewContext,
                StopToken);
            // A cancelled view creation asks the parent to close the game with no features, but
            // the cancelled result is still handed back to the base class.
            if (popupViewResult.IsCancelled)
            {
                RequestCloseGame();
            }

            return popupViewResult;
        }

        protected override Task OnViewCreatedAsync()
        {
            _lobbyModel = Data.Lobby;
            // The progress pass goes into the aggregate cache because the top widgets and
            // ProcessGameResultAsync fetch it with Get<ProgressPass>() rather than from Data.
            _aggregateCache.Set(Data.Lobby.ProgressPass);

            PopupView.RulesClicked += OnRulesClicked;
            PopupView.CastleClicked += OnCastleClicked;
            PopupView.MapClicked += OnMapButtonClicked;
            _pickCrabDataProvider.SymbolsBalanceUpdated += OnSymbolsBalanceUpdated;

            _pickCrabDataUpdater.UpdateSymbolsBalance(Data.Inventory.EventSymbolsBalance);

            _musicPlaybackRegistration = _musicCoordinator.RegisterPlayback(PopupView.BackgroundMusicPlayback);

            // Castle and top-widget setup come first, then the balance display; the timer step
            // runs only when ExpirationTime has a value, since the second argument of WithVoid is
            // its condition.
            return new Flow(StopToken, nameof(OnViewCreatedAsync))
                .WithTask(InitializeCastleComponentsAsync)
                .WithTask(InitializeTopWidgetsAsync)
                .WithVoid(() => PopupView.SymbolsBalanceComponent.SetBalance(Data.Inventory.EventSymbolsBalance))
                .WithVoid(
                    () => PopupView.TimerComponent.StartTimer(Data.GameData.ExpirationTime.Value),
                    Data.GameData.ExpirationTime.HasValue)
                .Run();
        }

        protected override Task ShowViewAsync()
        {
            // ViewShownAsync is registered as the shown callback, so restoring a game, the rules
            // and feature popups wait until the popup is actually on screen.
            IShowingBehavior showingBehavior = _showingBehaviorFactoryResolver()
                .WithShownCallback(ViewShownAsync)
                .Setup(SaveUpShowingBehaviorUtils.SetupFullscreenPopupShowingBehavior)
                .Create();

            return _showPopupCommand.ShowPopupAsync(PopupView, ViewContext, StopToken, showingBehavior);
        }

        /// <summary>
        /// A game left unfinished on the server is reopened first, the rules follow only when the
        /// data asks for them, and the open features are always passed on last.
        /// </summary>
        private Task ViewShownAsync() => new Flow(StopToken, nameof(ViewShownAsync))
            .WithTask(() => RestoreGameAsync(Data.RestoredGame), Data.RestoredGame != null)
            .WithTask(ShowRulesPopupAsync, Data.ShowRules)
            .WithTask(() => ShowFeaturesAsync(Data.FeaturesOpen))
            .Run();

        protected override async Task OnViewClosedAsync()
        {
            // The server is told the game closed; the close request with the returned features
            // goes out only if this controller survived the await and the call completed.
            IOperationResult<FeatureModel[]> result = await ProcessApiCallAsync(
                _communicationService.CloseGameAsync(_parameters.Id, StopToken));
            if (IsControllerAlive && result.IsCompleted)
            {
                RequestCloseGame(result.Result);
            }
        }

        /// <summary>
        /// Mirrors the subscriptions made in OnViewCreatedAsync; without this the data provider
        /// would keep calling into a disposed view.
        /// </summary>
        protected override void OnViewDisposing()
        {
            PopupView.RulesClicked -= OnRulesClicked;
            PopupView.CastleClicked -= OnCastleClicked;
            PopupView.MapClicked -= OnMapButtonClicked;
            _pickCrabDataProvider.SymbolsBalanceUpdated -= OnSymbolsBalanceUpdated;
            _musicPlaybackRegistration.Dispose();
        }

        private async void OnRulesClicked()
        {
            await ShowRulesPopupAsync();
        }

        private Task ShowRulesPopupAsync()
        {
            return ShowPopupAsync(vc => _viewFactory.CreateRulesPopupViewAsync(vc, StopToken));
        }

        /// <summary>
        /// Keeps the displayed balance in step with balance changes raised by the data provider
        /// after the initial SetBalance.
        /// </summary>
        private void OnSymbolsBalanceUpdated(int balance)
        {
            PopupView.SymbolsBalanceComponent.SetBalance(balance);
        }

        private async void OnCastleClicked(int castleNumber)
        {
            await StartGameAsync(castleNumber);
        }

        private Task InitializeCastleComponentsAsync()
        {
            // Zip pairs castle views with castle models by position, so three views and three
            // models give three setups run together by WhenAll; if the counts differ, the extras
            // on the longer side are skipped.
            return Task.WhenAll(PopupView.CastleComponents.Zip(_lobbyModel.Castles, (castle, model) =>
            {
                castle.SetPrice(model.Price);
                return _setupRewardsComponentCommand.ExecuteAsync(castle.RewardsComponent, model.JackpotRewardViews,
                    StopToken);
            }));
        }

        private async Task StartGameAsync(int castleNumber)
        {
            using IViewContext childViewContext = ViewContext.CreateChild();
            using IDisposable overlay = _overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay);
            // The child view context and invisible overlay stay alive for the whole game, because
            // OpenCastleAsync is awaited inside their using scope. The callback shows the
            // not-enough-points tooltip on the castle whose Index equals castleNumber.
            // ProcessApiCallAsync calls it only on NotEnoughPoints with no failed features.
            var result = await ProcessApiCallAsync(
                _gameCommunicationService.StartGameAsync(Data.GameData.GameId, castleNumber, childViewContext,
                    StopToken), () => PopupView.CastleComponents.FirstOrDefault(castle => castle.Index == castleNumber)
                    ?.NotEnoughPointsTooltipComponent.Show());
            if (result.IsCancelled || IsControllerDead)
            {
                return;
            }

            PickCrabStartGameModel model = result.Result;

            // The points spent to start the game are handled before the castle opens, without any
            // reward visualization.
            await _rewardsHandler.HandleAsync(this, model.SpendRewardIds,
                RewardsHandlerSettings.SaveUpNoVisualizationRewardsHandlerSettings, childViewContext);
            // The controller may have been torn down during the reward handling, so liveness is
            // checked again before opening the castle.
            if (IsControllerDead)
            {
                return;
            }

            await OpenCastleAsync(model.Game, childViewContext);
        }

        private async Task RestoreGameAsync(PickCrabGameModel gameModel)
        {
            using IViewContext childViewContext = ViewContext.CreateChild();
            using IDisposable overlay = _overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay);

            // Reopening an unfinished game skips the server start call and any spending, and flags
            // the game controller with isRestored = true.
            await OpenCastleAsync(gameModel, childViewContext, true);
        }

        private async Task OpenCastleAsync(PickCrabGameModel gameModel, IViewContext childViewContext,
            bool isRestored = false)
        {
            // The game controller gets the current lobby state and a callback that runs the
            // popup's StartGameAsync.
            PickCrabGameController.Parameters parameters = new PickCrabGameController.Parameters(Data.GameData.GameId,
                Data.GameData, gameModel, _lobbyModel, () => PopupView.StartGameAsync(), isRestored);
            OperationResult<PickCrabGameController.Output> gameResult =
                await _createControllerCommand.CreateAndAddControllerAsync<PickCrabGameController,
                    PickCrabGameController.Parameters, PickCrabGameController.Output>(this, parameters,
                    childViewContext: childViewContext);
            // A cancelled game, or a controller torn down meanwhile, leaves the lobby as it was
            // with no result processing.
            if (IsControllerDead || gameResult.IsCancelled)
            {
                return;
            }

            PickCrabGameController.Output output = gameResult.Result;
            PopupView.CloseGame();
            await ProcessGameResultAsync(output, gameModel.CastleNumber);
        }

        private Task ProcessGameResultAsync(PickCrabGameController.Output result, int castleNumber)
        {
            // The lobby is replaced before the flow runs, so that InitializeCastleComponentsAsync
            // in the round step reads the new prices and jackpot rewards.
            _lobbyModel = result.Lobby;
            // Each step is guarded by its own condition: a completed level shows its popup, and a
            // completed round re-initializes the castles and animates the top widgets. The None
            // step re-applies the cached progress pass, and being out of balance shows features or
            // the tooltip for the castle just played.
            return new Flow(StopToken, nameof(ProcessGameResultAsync))
                .WithTask(ShowLevelCompletePopupAsync, result.CompletedParts.HasFlag(PickCrabCompletedPart.Level))
                .WithTasks(() => new[] { InitializeCastleComponentsAsync(), UpdateTopWidgetsAsync() },
                    result.CompletedParts.HasFlag(PickCrabCompletedPart.Round))
                .WithVoid(() =>
                {
                    var progressPass = _aggregateCache.Get<ProgressPass>();
                    PopupView.PickCrabRoundProgressComponent.Setup(progressPass);
                }, result.CompletedParts.HasFlag(PickCrabCompletedPart.None))
                .WithTask(() => ShowOutOfBalanceAsync(result.FeaturesOutOfBalance, castleNumber), result.IsOutOfBalance)
                .Run();
        }

        private Task ShowLevelCompletePopupAsync()
        {
            return ShowPopupAsync(_ => _viewFactory.CreateLevelCompletePopupViewAsync(StopToken));
        }

        private Task ShowOutOfBalanceAsync(FeatureModel[] featuresOutOfBalance, int castleNumber)
        {
            // Returned features take priority. Only when there are none is the not-enough-points
            // tooltip shown on the castle matching castleNumber.
            if (!featuresOutOfBalance.IsNullOrEmpty())
            {
                return ShowFeaturesAsync(featuresOutOfBalance);
            }

            PopupView.CastleComponents.FirstOrDefault(c => c.Index == castleNumber)?.NotEnoughPointsTooltipComponent
                .Show();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Unwraps a SaveUpDataModel. Success yields its Data. Expired or UnderMaintenance request
        /// a close carrying FailedData. NotEnoughPoints shows FailedData as features or, if it is
        /// null or empty, runs the callback. Cancellation and every non-success status end in new
        /// OperationResult&lt;T&gt;() with no data. For example, a NotEnoughPoints reply with no
        /// failed features on StartGameAsync shows the castle tooltip and returns the empty result.
        /// </summary>
        private async Task<IOperationResult<T>> ProcessApiCallAsync<T>(Task<IOperationResult<SaveUpDataModel<T>>> operationTask, Action notEnoughPointsCallback = null)
        {
            IOperationResult<SaveUpDataModel<T>> result = await operationTask;
            if (result.IsCancelled)
            {
                return new OperationResult<T>();
            }

            SaveUpDataModel<T> model = result.Result;
            switch (model.GameStatus)
            {
                case SaveUpGameStatus.Success:
                    return new OperationResult<T>(model.Data);
                case SaveUpGameStatus.Expired:
                case SaveUpGameStatus.UnderMaintenance:
                    RequestCloseGame(model.FailedData);
                    break;
                case SaveUpGameStatus.NotEnoughPoints:
                    if (!model.FailedData.IsNullOrEmpty())
                    {
                        await ShowFeaturesAsync(model.FailedData);
                    }
                    else
                    {
                        notEnoughPointsCallback?.Invoke();
                    }

                    break;
            }

            return new OperationResult<T>();
        }

        private Task ShowFeaturesAsync(FeatureModel[] features)
        {
            return SaveUpFeaturesUtils.ShowFeaturesAsync(this, _featuredTriggeringSystem, features);
        }

        /// <summary>
        /// Once the controller is no longer alive, nothing is dispatched; otherwise the close
        /// request bubbles up with the given features, which may be null.
        /// </summary>
        private void RequestCloseGame(FeatureModel[] features = null)
        {
            if (IsControllerAlive)
            {
                DispatchBubblingEvent(new SaveUpRequestCloseEvent(features));
            }
        }

        /// <summary>
        /// Used on first display: Setup places the progress as is, whereas UpdateTopWidgetsAsync
        /// moves to a new round and animates the progress over the configured duration.
        /// </summary>
        private Task InitializeTopWidgetsAsync()
        {
            var progressPass = _aggregateCache.Get<ProgressPass>();
            PopupView.PickCrabRoundProgressComponent.Setup(progressPass);
            return InitializeTopWidgetRewardsAsync();
        }

        private Task UpdateTopWidgetsAsync()
        {
            var progressPass = _aggregateCache.Get<ProgressPass>();
            PopupView.PickCrabRoundProgressComponent.SetNewRound(progressPass);
            PopupView.PickCrabRoundProgressComponent.IncreaseProgress(progressPass.Progress.RoundValue, PopupView.Config.IncreaseProgressDurationMs);

            return InitializeTopWidgetRewardsAsync();
        }
        
        private Task InitializeTopWidgetRewardsAsync()
        {
            var progressPass = _aggregateCache.Get<ProgressPass>();
            
            // On the last milestone the level reward panel is hidden, though its rewards component
            // is still set up below.
            if (progressPass.IsLastMilestone)
            {
                PopupView.PickCrabLevelRewardComponent.HideLastLevelReward();
            }
            else
            {
                PopupView.PickCrabLevelRewardComponent.ShowLastLevelReward();
            }

            return Task.WhenAll(
                _setupRewardsComponentCommand.ExecuteAsync(PopupView.PickCrabRoundProgressComponent.RewardsComponent, progressPass.CurrentRoundRewards, StopToken),
                _setupRewardsComponentCommand.ExecuteAsync(PopupView.PickCrabLevelRewardComponent.LevelRewardsComponent, progressPass.LastRoundRewards, StopToken));
        }

        private async void OnMapButtonClicked()
        {
            // Opens the progress pass map with the game's expiration time; the false argument is
            // passed through unchanged.
            await _createProgressPassControllerCommand.ExecuteAsync(this, Data.GameData.ExpirationTime, false, ViewContext, StopToken);
        }

        private Task ShowPopupAsync<TView>(Func<IViewContext, Task<IOperationResult<TView>>> popupFactory, IShowingBehavior showingBehavior = null)
            where TView : class, IContentViewWithResult<Unit>
        {
            // When no showing behavior is given, the standard save-up popup behavior is built;
            // rules and level-complete popups both rely on this default.
            showingBehavior = showingBehavior ?? _showingBehaviorFactoryResolver()
                .Setup(SaveUpShowingBehaviorUtils.SetupPopupShowingBehavior)
                .Create();
            return SaveUpShowPopupUtils.CreateAndShowPopupAsync(_showPopupCommand, _overlayFactory, popupFactory, ViewContext, StopToken, showingBehavior: showingBehavior);
        }
    }
}
