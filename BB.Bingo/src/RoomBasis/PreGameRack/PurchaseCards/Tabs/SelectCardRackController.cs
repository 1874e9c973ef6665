/*
 * Drives the card selection tab of the pre-game rack. On start it shows the tab, applies the
 * current room mods and fills the view with prices from the cards info provider. It then listens
 * for card clicks, badge clicks and mods updates until stopped. A card click checks credits
 * against the computed total cost, then runs the purchase through a network execution strategy
 * built in OnStart while the choose-card animation plays; without enough credits it hands off to
 * the out-of-credits command. A cancelled purchase ends the room with a cancelled result.
 */
#nullable disable
using System;
using System.Linq;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Session;
using BB.Bingo.City.Common.Results;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.Mods.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Common.Events;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.SelectCard;
using BB.Features.Analytics.AppSee;
using BB.Features.CityEvents;
using BB.Features.CityFreeRounds;
using BB.Features.Communication.Purchase;
using BB.Features.Communication.Purchase.Model;
using BB.Features.Credits.OutOfCredits;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Store.Impression;
using BB.Logging;
using Core;
using Telrania.Http.Exceptions;
using Core.Utils;
using XLog;
using BB.Execution;
using BB.Controllers;
using BB.Features.IndicationConfig;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs
{
    internal class SelectCardRackController : ControllerBase
    {
        
        private static readonly Logger Log = LogManager.Default.GetLogger("SelectCardRackController", LogCategory.Bingo);
        /// <summary>
        /// API error codes in this list skip the generic 320 handler; 433 and 436 also appear in
        /// TournamentErrorCodes and go to HandleTournamentFailAsync, while the rest match neither
        /// ApiResponseException clause below.
        /// </summary>
        private static readonly int[] ProcessingErrorCodes = { 426, 433, 435, 436, 620, 431 };
        private static readonly int[] TournamentErrorCodes = { 433, 436 };
        
        private readonly IPurchaseCardsView _purchaseCardsView;
        private readonly IBingoSession _bingoSession;
        private readonly ICityEventsProvider _cityEventsProvider;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundPlayer;
        private readonly FreeRoundRewardFacade _freeRoundRewardFacade;
        private readonly ICardsInfoProvider _cardsInfoProvider;
        private readonly IHandleOutOfCreditsCommand _handleOutOfCreditsCommand;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IRewardsManager _rewardsManager;
        private readonly IErrorHandler _errorHandler;
        private readonly IPreGameRackModsProvider _roomModsProvider;
        private readonly IIndicationConfigCollector _indicationConfigCollector;
        private readonly IRoomModsPresenter _roomModsPresenter;
        private readonly IWaitRoundHeaderPresenter _waitRoundHeaderPresenter;
        private readonly IAppSee _appSee;
        private readonly IPurchaseApi _purchaseApi;
        /// <summary>
        /// Null until OnStart calls UpdateCardsInfo; click handling reads prices from this array,
        /// not from the view.
        /// </summary>
        private PurchaseCardInfo[] _cardsInfo;
        
        /// <summary>
        /// Built in OnStart, so it exists before any click handler is attached.
        /// </summary>
        private IExecutionStrategy _purchaseCardsStrategy;
        /// <summary>
        /// Last flags pushed to the mods presenter; OnBadgeClick reads it to decide whether the
        /// badge does anything.
        /// </summary>
        private PreGameRackModFlags _roomMods;

        public SelectCardRackController(IPurchaseCardsView purchaseCardsView,
                                        IBingoSession bingoSession,
                                        Func<int, ICityEventsProvider> cityEventsProviderFactory,
                                        BingoEventAggregator eventAggregator,
                                        IBingoRoomSoundsPlayer bingoRoomSoundPlayer,
                                        FreeRoundRewardFacade freeRoundRewardFacade,
                                        IRoomModsPresenter roomModsPresenter,
                                        ICardsInfoProvider cardsInfoProvider,
                                        IHandleOutOfCreditsCommand handleOutOfCreditsCommand,
                                        Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
                                        IRewardsManager rewardsManager,
                                        IErrorHandler errorHandler,
                                        IPreGameRackModsProvider roomModsProvider,
                                        IIndicationConfigCollector indicationConfigCollector,
                                        IWaitRoundHeaderPresenter waitRoundHeaderPresenter,
                                        IAppSee appSee,
                                        IPurchaseApi purchaseApi)
        {
            _purchaseCardsView = purchaseCardsView;
            _bingoSession = bingoSession;
            _cityEventsProvider = cityEventsProviderFactory(bingoSession.City.Id);
            _freeRoundRewardFacade = freeRoundRewardFacade;
            _eventAggregator = eventAggregator;
            _bingoRoomSoundPlayer = bingoRoomSoundPlayer;
            _roomModsPresenter = roomModsPresenter;
            _cardsInfoProvider = cardsInfoProvider;
            _handleOutOfCreditsCommand = handleOutOfCreditsCommand;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _rewardsManager = rewardsManager;
            _errorHandler = errorHandler;
            _roomModsProvider = roomModsProvider;
            _indicationConfigCollector = indicationConfigCollector;
            _waitRoundHeaderPresenter = waitRoundHeaderPresenter;
            _appSee = appSee;
            _purchaseApi = purchaseApi;
        }

        protected override void OnInitialize()
        {
            // This subscription lasts from initialize to dispose, so it stays active across stop
            // and start, unlike the handlers attached in OnStart.
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnBingoRoundSummaryStarted);
        }

        protected override void OnDispose()
        {
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnBingoRoundSummaryStarted);
            _roomModsPresenter.Dispose();
        }
        
        protected override void OnStart()
        {
            _purchaseCardsStrategy = CreatePurchaseCardsStrategy();
            
            // Both presenters must point at the view before mods and cards are applied to it
            // below.
            _roomModsPresenter.SetView(_purchaseCardsView);
            _waitRoundHeaderPresenter.SetView(_purchaseCardsView);
            _purchaseCardsView.ShowSelectCardsTab();

            var roomMods = _roomModsProvider.GetRoomMods();
            
            UpdateViewByRoomMods(roomMods);
            UpdateCardsInfo();

            // Handlers are attached only after the cards are filled, so a click always finds a
            // populated _cardsInfo.
            _purchaseCardsView.CardClicked += OnCardClick;
            _purchaseCardsView.BadgeClicked += OnBadgeClick;
            _eventAggregator.Room.PreGameRack.ModsUpdate.Subscribe(OnRoomModsUpdated);
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.PreGameRack.ModsUpdate.Unsubscribe(OnRoomModsUpdated);
            _purchaseCardsView.CardClicked -= OnCardClick;
            _purchaseCardsView.BadgeClicked -= OnBadgeClick;
        }
        
        private async void OnCardClick(int index)
        {
            // Ignores clicks that arrive before prices exist or whose index lies past the computed
            // entries.
            if (_cardsInfo == null)
                return;
            if (index >= _cardsInfo.Length)
                return;

            // A free card has TotalCost 0, so it passes this check whenever the credit balance is
            // zero or more.
            var hasEnoughCredits = _cardsInfo[index].TotalCost <= _bingoSession.Game.UserInventory.Credits;
            if (hasEnoughCredits) {
                // Detaching here blocks a second purchase and stops a mods update from replacing
                // _cardsInfo while the purchase runs; nothing in this method attaches them again.
                _purchaseCardsView.CardClicked -= OnCardClick;
                _eventAggregator.Room.PreGameRack.ModsUpdate.Unsubscribe(OnRoomModsUpdated);

                _bingoRoomSoundPlayer.PlaySound("mc_sfxCash");
                
                var selectedCardInfo = _cardsInfo[index];
                // The purchase starts before CardsBuying is raised and then runs alongside the
                // animation, which takes a zero-based index, hence Count - 1.
                var purchaseCardsTask = BuyCardsAsync(selectedCardInfo);
                _eventAggregator.Room.CardsBuying.Raise(selectedCardInfo.Count);
                _waitRoundHeaderPresenter.Update();
                await Task.WhenAll(purchaseCardsTask, _purchaseCardsView.PlayChooseCardAnimationAsync(_cardsInfo[index].Count - 1));
                
                // The controller may be stopped or disposed during the awaits, and then nothing
                // more is raised.
                if(IsControllerAlive == false)
                    return;
                
                _eventAggregator.Room.CardsBought.Raise();
                Log.Info("Have started buy cards.");
            }
            else {
                Log.Info($"User doesn't have enough credits. (Cards Count: {_cardsInfo[index].Count};  Total Cost: {_cardsInfo[index].TotalCost}; User Credits: {_bingoSession.Game.UserInventory.Credits}.)");
                var outOfCreditsParams = OutOfCreditsParams.LegacyCardPurchase(cityId: _bingoSession.City.Id);
                // The store is opened with the card-purchase source and the city id as context.
                await _handleOutOfCreditsCommand.ExecuteAsync(
                    this,
                    outOfCreditsParams,
                    StoreOpeningContext.Create(StoreSourceType.CardPurchase, _bingoSession.City.Id.ToString()));
            }
        }
        
        private void OnBadgeClick()
        {
            // The badge only opens event info while a mega event is active.
            if (!_roomMods.IsMegaEventActive()) 
                return;
            DispatchBubblingEvent(ShowEventInfoEvent.Default);
        }

        private IExecutionStrategy CreatePurchaseCardsStrategy()
        {
            // Transport failures go to the registration handler with code 109, non-processing API
            // errors go to the 320 handler, and tournament codes go to a handler that keeps the
            // server's code; recoverable exceptions show an error popup with code 109.
            return _executionStrategyBuilderFactory()
                .ExecuteIf<NoResponseException>(HandleRegisterCardsFailAsync)
                .ExecuteIf<BadResponseException>(HandleRegisterCardsFailAsync)
                .ExecuteIf<ApiResponseException>(320, HandlePurchaseCardsFailAsync,
                    ex => !Array.Exists(ProcessingErrorCodes, e => e == ex.ErrorCode))
                .ExecuteIf<ApiResponseException>(HandleTournamentFailAsync,
                    ex => Array.Exists(TournamentErrorCodes, e => e == ex.ErrorCode))
                .ShowErrorPopupIfRecoverableException(109, ViewContext, StopToken)
                .Build<PurchaseCardsResponse>();
        }

        private Task HandlePurchaseCardsFailAsync(ApiResponseException ex)
        {
            _eventAggregator.Room.RoomError.Raise(new BingoGameException(320, "Error during buying bundle.", ex));
            return TaskUtils.CompletedTask;
        }

        private Task HandleTournamentFailAsync(ApiResponseException ex)
        {
            // Unlike the 320 handler, this one passes the server's own error code through to the
            // room error.
            _eventAggregator.Room.RoomError.Raise(new BingoGameException((int)ex.ErrorCode, "Error during buying bundle.", ex));
            return TaskUtils.CompletedTask;
        }

        private Task HandleRegisterCardsFailAsync(Exception ex)
        {
            // The caught exception is not attached to the room error, which always carries code
            // 109.
            _eventAggregator.Room.RoomError.Raise(new BingoGameException(109, "Error during registration cards."));
            return TaskUtils.CompletedTask;
        }

        /// <summary>
        /// Prices are recomputed together with the mods, so a sale or free-round change reaches the
        /// view.
        /// </summary>
        private void OnRoomModsUpdated(PreGameRackModFlags roomMods)
        {
            UpdateViewByRoomMods(roomMods);
            UpdateCardsInfo();
        }
        
        private void UpdateCardsInfo()
        {
            // One entry is computed for each card count, up to the maximum the rack allows.
            _cardsInfo = _cardsInfoProvider.GetCardsInfo(PreGameRackConstants.MaxCardsAmount);
            _purchaseCardsView.FillCards(_cardsInfo);
        }

        private void UpdateViewByRoomMods(PreGameRackModFlags roomMods)
        {
            _roomMods = roomMods;
            _roomModsPresenter.SetRoomMods(_roomMods);
        }
        
        /// <summary>
        /// Only the mods are refreshed here; card prices stay as last computed.
        /// </summary>
        private void OnBingoRoundSummaryStarted()
        {
            UpdateViewByRoomMods(_roomModsProvider.GetRoomMods());
        }
        
        private async Task BuyCardsAsync(PurchaseCardInfo cardInfo)
        {
            // The ids of every active city event are sent along with the purchase.
            var eventIds = _cityEventsProvider.GetActiveEvents().Select(e => e.EventId).ToArray();
            var inventoryRoundId = GetRoundId(cardInfo);

            // The request uses the selected count and its TotalCost, with shadowCardId fixed at 0.
            var result = await _purchaseCardsStrategy.ExecuteAsync(async () => await PurchaseCardsAsync(cardInfo.Count, cardInfo.TotalCost, 0, inventoryRoundId, eventIds), StopToken);

            // It returns on success, or when the controller is already gone; only a cancelled
            // result on a live controller ends the room.
            if (!result.IsCancelled || !IsControllerAlive)
                return;
            
            DispatchBubblingEvent(new BingoRoomCompletedEvent(BingoGameCancelledResult.Default));
            Log.Error("Error during buying cards.");
        }

        private async Task PurchaseCardsAsync(int count, int cardCost, int shadowCardId, int inventoryRoundId, int[] eventIds)
        {
            var roomModel = _bingoSession.Room;
            var result = await _purchaseApi.PurchaseCardsAsync(count, cardCost, shadowCardId, inventoryRoundId, eventIds, roomModel.RoomId, roomModel.CityId, roomModel.GameId);
            // City modules and the indication config from the response are forwarded before the
            // rewards are claimed.
            DispatchBubblingEvent(new RoomModulesUpdatedEvent(result.city_modules));
            _indicationConfigCollector.Collect(result.indication_config);
            // Inventory-credit rewards are claimed but their amount is not checked.
            _rewardsManager.ClaimAll(RewardEvent.BingoCardBuy, RewardType.InventoryCredits);
            
            var claimedAmountCredits = _rewardsManager.ClaimAll(RewardEvent.BingoCardBuy, RewardType.BingoCredits).Sum(r => r.Amount);
            // If claiming bingo-credit rewards yields a total of zero, the purchase is treated as
            // failed: error 320 is reported and raised as a room error.
            if (claimedAmountCredits == 0)
            {
                _errorHandler.Handle(new ReportableError(320, string.Empty).WithIxtalorErrorContextBase());
                _eventAggregator.Room.RoomError.Raise(new BingoGameException(320, "Error during buying cards."));
            }
            else
            {
                Log.Info($"Cards have been purchased successfully.");
                _appSee.LogEvent(AppSeeEvents.CardsPurchased(_bingoSession.City.Name));
            }
        }
        
        private int GetRoundId(PurchaseCardInfo cardInfo)
        {
            // The reward is looked up again at purchase time; if it is gone, round id 0 is sent
            // even for a card priced as free.
            if (cardInfo.IsFreeCard && _freeRoundRewardFacade.TryGetFreeRoundReward(_bingoSession.City.Id, out var freeRoundReward))
            {
                return freeRoundReward.Options.InventoryRoundId;
            }

            return 0;
        }
    }
}
