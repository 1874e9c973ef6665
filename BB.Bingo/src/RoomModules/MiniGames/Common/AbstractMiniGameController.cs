/*
 * Drives the lifecycle of one bingo-room mini-game. On start it loads a view asset through the
 * path provider, attaches and scales it on the canvas and subscribes to the round timer; it then
 * hands over to the subclass through StartInternal before showing the view. Subclasses set
 * CurrentBet, call CheckBalance before spending, play steps against the server with
 * PerformStepAsync and pick the prize to present with TryResolveStepReward. The round timer ends
 * the game: betting closes once the countdown reaches the model's DisableTime, and at ReadyTime
 * the view hides and the controller completes as finished, while load or request failures complete
 * it as failed.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomModules.MiniGames.Common.Communication;
using BB.Bingo.RoomModules.MiniGames.Common.Models;
using BB.Bingo.RoomModules.MiniGames.Common.Views;
using BB.Controllers;
using BB.Bingo.Room.Common.Events;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.ErrorHandling;
using BB.Features.Resources;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Store.Impression;
using BB.Logging;
using BB.Utils;
using Core;
using XLog;
using BB.Features.Resources.Remote.Models;
using BB.Features.Store.Models;
using BB.Features.Events;

namespace BB.Bingo.RoomModules.MiniGames.Common
{
    internal abstract class AbstractMiniGameController<TView>
        : ControllerWithResultBase<MiniGameResultBase>
            where TView : class, IMiniGameView
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("AbstractMiniGameController", LogCategory.Bingo);

        private readonly IMiniGameApi _api;
        private readonly Func<INetworkExecutionStrategyBuilder> _strategyFactory;
        private readonly IMiniGamePathProvider _miniGamePathProvider;

        /// <summary>
        /// Backing field for CurrentBet; TryResolveStepReward reads it directly, so it does not go
        /// through the property.
        /// </summary>
        private MiniGameBetModel _currentBet;

        protected readonly ICreateResourceCommand CreateCommand;
        protected readonly IBingoSession Session;
        protected readonly MiniGameModel Model;
        protected readonly IRewardsManager RewardsManager;
        protected readonly BingoEventAggregator Aggregator;

        protected TView View;
        protected bool IsBettingClosed;

        /// <summary>
        /// Every assignment, even of the same bet, calls OnBetChanged because there is no equality
        /// check. CheckBalance and PerformStepAsync dereference this bet, so a subclass must set it
        /// before calling them.
        /// </summary>
        protected MiniGameBetModel CurrentBet
        {
            get => _currentBet;
            set
            {
                _currentBet = value;

                OnBetChanged(_currentBet);
            }
        }

        /// <summary>
        /// Used by GetObjectPath as the first segment of every asset path, so it must be available
        /// before OnStart loads the view.
        /// </summary>
        protected abstract string BundleId { get; }

        /// <summary>
        /// Runs after the view is loaded, attached and scaled and the timer is subscribed, but
        /// before View.Show.
        /// </summary>
        protected abstract void StartInternal();

        /// <summary>
        /// Called only when a view was loaded, and after that view has been detached from the
        /// canvas.
        /// </summary>
        protected abstract void StopInternal();

        protected abstract void OnBetChanged(MiniGameBetModel bet);

        protected AbstractMiniGameController(
            MiniGameModel model,
            IBingoSession session,
            IMiniGameApi api,
            ICreateResourceCommand createCommand,
            IRewardsManager rewardsManager,
            BingoEventAggregator aggregator,
            IMiniGamePathProvider miniGamePathProvider,
            Func<INetworkExecutionStrategyBuilder> strategyFactory)
        {
            Model = model;
            Session = session;
            _api = api;
            CreateCommand = createCommand;
            RewardsManager = rewardsManager;
            Aggregator = aggregator;
            _miniGamePathProvider = miniGamePathProvider;
            _strategyFactory = strategyFactory;
        }

        protected sealed override async void OnStart()
        {
            // With no bets there is nothing to play, so the controller fails at once without
            // downloading anything.
            if (Model.Bets.Length == 0)
            {
                Complete(new MiniGameFailedResult(this));
                return;
            }

            var result = await AppendViewAsync();

            // OnStart is async void, so the controller may have stopped while the download was
            // pending; in that case nothing is attached and no result is reported here.
            if (!IsControllerAlive)
            {
                return;
            }

            if (!result)
            {
                Complete(new MiniGameFailedResult(this));
                return;
            }
            
            Canvas.AddChild(View);
            
            ScaleMiniGameView();

            // Paired with the Unsubscribe in OnStop.
            Aggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Subscribe(OnRoundTimerUpdate);

            StartInternal();

            View.Show();
        }
        
        protected sealed override void OnStop()
        {
            // Pending round-end rewards are claimed even when no view was ever loaded, for example
            // after an early failed start.
            RewardsManager.ClaimAll(RewardEvent.RoundEnds);
                    
            // A null view means OnStart never got past loading, so there is nothing to detach or
            // unsubscribe and StopInternal is skipped.
            if (View == null)
            {
                return;
            }
            
            Canvas.RemoveChild(View);
                
            Aggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Unsubscribe(OnRoundTimerUpdate);
                
            RewardsManager.ClaimAll(RewardEvent.RoundEnds);
                
            StopInternal();
        }

        protected async Task<bool> AppendViewAsync()
        {
            // Loads the bundle's "main" object. For example, with BundleId "b" and the BFF module
            // inactive, the path is "b/main#.object". DisposeToken cancels the download.
            var result = await CreateCommand.ExecuteAsync<TView>(GetObjectPath("main"), DownloadSettings.Default, DisposeToken);

            // If the controller died while the asset was still loading, nothing else holds the
            // loaded view, so it is disposed here. An incomplete result has nothing to free.
            if (!IsControllerAlive || !result.IsCompleted)
            {
                if (result.IsCompleted)
                {
                    result.Result.Dispose();
                }

                return false;
            }

            View = result.Result;
            
            return true;
        }
        
        /// <summary>
        /// Sends the current bet's id, converts the response to a step model, and claims any
        /// BonusGame rewards already pending in the rewards manager. On request failure it
        /// completes the whole controller as failed and returns an empty OperationResult, so
        /// callers must check IsCompleted before reading the step.
        /// </summary>
        protected async Task<OperationResult<MiniGameStepModel>> PerformStepAsync(CancellationToken token)
        {
            var responseResult = await MakeRequestAsync(CurrentBet.BetId, token);

            if (!responseResult.IsCompleted)
            {
                Complete(new MiniGameFailedResult(this));

                return new OperationResult<MiniGameStepModel>();
            }

            var step = responseResult.Result.ToModel();
                
            // ToArray takes a snapshot of the list before the rewards are claimed.
            var rewards = RewardsManager.List(RewardEvent.BonusGame).ToArray();
            if (rewards.Length > 0)
            {
                RewardsManager.ClaimRewards(rewards);
            }
                
            return new OperationResult<MiniGameStepModel>(step);
        }

        /// <summary>
        /// Builds a fresh strategy that ignores AppException failures. The call is bound to
        /// StopToken, so it ends when the controller stops.
        /// </summary>
        protected Task SendTooltipImpressionAsync()
        {
            return _strategyFactory()
                .IgnoreIf<AppException>()
                .Build()
                .ExecuteAsync(() => _api.SendTooltipImpressionAsync(), StopToken);
        }

        protected string GetObjectPath(string objectName)
        {
            return _miniGamePathProvider.ResolveMiniGamePath(BundleId, objectName);
        }

        /// <summary>
        /// Returns true only for Coins or Credits bets that the inventory covers. When the balance
        /// is short, it raises a bubbling OpenStoreEvent on that currency's tab, tagged with the
        /// mini-game source and the city id, and returns false. For example, a Coins bet costing
        /// 500 with 300 coins opens the Coins tab and returns false. Any other currency returns
        /// false without opening the store. The guarded cases must stay above the plain ones.
        /// </summary>
        protected bool CheckBalance()
        {
            switch (CurrentBet.Currency)
            {
                case RewardType.Coins when Session.Game.UserInventory.Coins < CurrentBet.Cost:
                    DispatchBubblingEvent(new OpenStoreEvent(StoreTab.Coins, StoreOpeningContext.Create(StoreSourceType.Minigame, Session.City.Id.ToString())));
                    return false;
                case RewardType.Credits when Session.Game.UserInventory.Credits < CurrentBet.Cost:
                    DispatchBubblingEvent(new OpenStoreEvent(StoreTab.Credits, StoreOpeningContext.Create(StoreSourceType.Minigame, Session.City.Id.ToString())));
                    return false;
                case RewardType.Coins:
                case RewardType.Credits:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Considers only step rewards whose event is RoundEnds. It returns the first one with a
        /// positive amount whose type matches any prize of the current bet. For example, with bet
        /// prizes [Coins, Credits] and step rewards [Credits 0, Coins 200], the result is Coins
        /// 200. If nothing matches, model stays null and the method returns false.
        /// </summary>
        protected bool TryResolveStepReward(MiniGameStepModel step, out RewardModel model)
        {
            model = null;

            if (!step.HasRewards)
            {
                return false;
            }

            var responses = step.Rewards.Where(r => r.Event == RewardEvent.RoundEnds);

            foreach (var response in responses)
            {
                foreach (var betReward in _currentBet.Prizes)
                {
                    if (betReward.Type != response.Type || response.Amount <= 0)
                    {
                        continue;
                    }

                    model = response;

                    Log.Info($"Resolved {model}");

                    if (response.Event != RewardEvent.RoundEnds)
                    {
                        Log.Warn($"{model} is not {RewardEvent.RoundEnds} reward, continue to search");
                        continue;
                    }

                    return true;
                }
            }

            return model != null;
        }

        /// <summary>
        /// Builds a new strategy on each call. An ApiResponseException with ErrorCode 555 shows an
        /// error popup in ViewContext. The request carries the room's city id, the bet id, and the
        /// model's endpoint and type.
        /// </summary>
        private Task<OperationResult<MiniGameResponse>> MakeRequestAsync(int betId, CancellationToken token)
        {
            return _strategyFactory()
                .ShowErrorPopupIf<ApiResponseException>(555, ViewContext, token, ex => ex.ErrorCode == 555)
                .ForSilentRequest(15300)
                .Build<MiniGameResponse>()
                .ExecuteAsync(() => _api.PerformStepAsync(new MiniGameStepInfo(Session.Room.CityId, betId, Model.Endpoint, Model.Type)), token);
        }

        private void ScaleMiniGameView()
        {
            View.Scale(Canvas);
        }

        /// <summary>
        /// The checks are ordered so the ready threshold wins. For example, with ReadyTime 3 and
        /// DisableTime 10, a tick of 12 does nothing, 8 closes betting and 2 hides the view and
        /// completes. Every tick in the closing range calls CloseBetting again.
        /// </summary>
        private async void OnRoundTimerUpdate(int secondsToStart)
        {
            if (secondsToStart <= MiniGameConstants.ReadyTime)
            {
                await View.HideAsync();

                Complete(new MiniGameFinishedResult(this));
            }
            else if (secondsToStart <= Model.DisableTime)
            {
                // Nothing in this class clears the flag; subclasses can read it to refuse further
                // bets.
                IsBettingClosed = true;

                View.CloseBetting();
            }
        }
    }
}
