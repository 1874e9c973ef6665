/*
 * Lets the player buy a card bundle from the pre-game rack. Starting the controller takes the rack
 * view from the room layout and listens for bundle clicks. A click first checks the discounted
 * price against the player's credits and sends a short-handed player to the out-of-credits flow.
 * Otherwise it stops listening, announces the card count, and runs the purchase call alongside the
 * choose animation. The purchase goes through a network execution strategy that turns transport
 * and API failures into room errors, and it then applies the returned modules, indication config
 * and purchase rewards.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Bingo.City.Common.Results;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Bingo.RoomModules.CardDiscount.Common.Models;
using BB.Controllers;
using BB.Execution;
using BB.Features.Analytics.AppSee;
using BB.Features.CityEvents;
using BB.Features.CityEvents.Models;
using BB.Features.CityFreeRounds;
using BB.Features.Communication.Purchase;
using BB.Features.Communication.Purchase.Model;
using BB.Features.Credits.OutOfCredits;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.IndicationConfig;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Store.Impression;
using BB.Logging;
using Core;
using Telrania.Http.Exceptions;
using Core.Utils;
using XLog;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle
{
    internal class SelectBundleRackPurchaseController : ControllerBase
    {
        private static readonly Logger Log =
            LogManager.Default.GetLogger(nameof(SelectBundleRackPurchaseController), LogCategory.Bingo);

        /// <summary>
        /// Error codes that the ApiResponseException rule in CreatePurchaseBundleStrategy does not
        /// match; for example, code 433 fails its predicate while 500 passes it.
        /// </summary>
        private static readonly int[] ProcessingErrorCodes = {426, 433, 435, 436, 620, 431};


        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBingoSession _bingoSession;
        private readonly FreeRoundRewardFacade _freeRoundRewardFacade;
        /// <summary>
        /// A new strategy builder is taken from this factory on each purchase, so the handlers
        /// registered on it are never shared between purchases.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly ICityEventsProvider _cityEventsProvider;
        private readonly IRewardsManager _rewardsManager;
        private readonly IErrorHandler _errorHandler;
        private readonly IIndicationConfigCollector _indicationConfigCollector;
        private readonly IHandleOutOfCreditsCommand _handleOutOfCreditsCommand;
        private readonly IAppSee _appSee;
        private readonly IPurchaseApi _purchaseApi;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;

        /// <summary>
        /// Set only in OnStart, so it is null until the controller has started.
        /// </summary>
        private ISelectBundleRackView _selectBundleRackView;

        public SelectBundleRackPurchaseController(
            BingoEventAggregator eventAggregator,
            Func<int, ICityEventsProvider> cityEventsProviderFactory,
            FreeRoundRewardFacade freeRoundRewardFacade,
            IBingoSession bingoSession,
            IBffModuleInfoProvider bffModuleInfoProvider,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            IRewardsManager rewardsManager,
            IErrorHandler errorHandler,
            IIndicationConfigCollector indicationConfigCollector,
            IHandleOutOfCreditsCommand handleOutOfCreditsCommand,
            IAppSee appSee,
            IPurchaseApi purchaseApi,
            IBingoRoomLayoutView bingoRoomLayoutView)
        {
            _eventAggregator = eventAggregator;
            // The events provider is fixed to the session's city at construction; a later city
            // change is not reflected in the event ids sent with purchases.
            _cityEventsProvider =
                cityEventsProviderFactory(bingoSession.City.Id);
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoSession = bingoSession;
            _freeRoundRewardFacade = freeRoundRewardFacade;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _rewardsManager = rewardsManager;
            _errorHandler = errorHandler;
            _indicationConfigCollector = indicationConfigCollector;
            _handleOutOfCreditsCommand = handleOutOfCreditsCommand;
            _appSee = appSee;
            _purchaseApi = purchaseApi;
            _bingoRoomLayoutView = bingoRoomLayoutView;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // The rack view must be read from the layout here, before subscribing, because OnStop
            // and the click handler use this same reference.
            _selectBundleRackView = _bingoRoomLayoutView.GetPurchaseBundlesView().SelectBundleRackView;

            _selectBundleRackView.BundleClicked += OnBundleRackClicked;
        }

        protected override void OnStop()
        {
            _selectBundleRackView.BundleClicked -= OnBundleRackClicked;
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Runs as async void from the view event, so exceptions that BuyBundleAsync does not turn
        /// into strategy results surface on the caller's context.
        /// </summary>
        private async void OnBundleRackClicked(int bundleIndex, BundleModel bundle, SelectCardBundleDiscountModel discount)
        {
            // Negative discounted prices are clamped to zero, and free rounds skip the check
            // entirely. For example, NewPrice 120 with 100 credits goes to the out-of-credits
            // flow, while NewPrice -5 becomes 0 and passes even with 0 credits.
            if (!discount.IsFreeRound && Math.Max(discount.NewPrice, 0) > _bingoSession.Game.UserInventory.Credits)
            {
                // The logged total is the bundle's list price, not the discounted price that the
                // check used.
                Log.Info(
                    $"User doesn't have enough credits. (BundleId: {bundle.BundleId};  Total Cost: {bundle.Price}; User Credits: {_bingoSession.Game.UserInventory.Credits}.)");
                var bffCardPurchase = OutOfCreditsParams.BffCardPurchase(_bingoSession.City.Id, _bffModuleInfoProvider.SelectedMode.ModeId, bundleIndex);
                await _handleOutOfCreditsCommand.ExecuteAsync(this, bffCardPurchase, StoreOpeningContext.Create(StoreSourceType.BundlesPurchasePopup, _bingoSession.City.Id.ToString()));
                // Returning here keeps the click subscription, so the player can pick again after
                // topping up.
                return;
            }

            // Unsubscribing before the first await stops a second click from starting a parallel
            // purchase. The handler is not re-added after the purchase.
            _selectBundleRackView.BundleClicked -= OnBundleRackClicked;

            _bffModuleInfoProvider.SelectedBundleId = bundle.BundleId;
            _eventAggregator.Room.CardsBuying.Raise(bundle.CardAmount);

            // The purchase and the animation run at the same time, and CardsBought is raised only
            // after both finish, unless StopToken cancels the wait first.
            await Task.WhenAll(BuyBundleAsync(bundle, discount),
                _selectBundleRackView.PlayChooseBundleAnimationAsync(bundleIndex, StopToken)).WithFastCancellationSafe(StopToken);

            _eventAggregator.Room.CardsBought.Raise();
        }

        private async Task BuyBundleAsync(BundleModel bundleModel, SelectCardBundleDiscountModel discount)
        {
            var eventIds = _cityEventsProvider.GetActiveEvents().Select(e => e.EventId).ToArray();
            // Zero means no inventory round; it is replaced only when the city has a free-round
            // reward.
            var inventoryRoundId = 0;
            if (_freeRoundRewardFacade.TryGetFreeRoundReward(_bingoSession.City.Id, out var freeRoundRewardModel))
            {
                inventoryRoundId = freeRoundRewardModel.Options.InventoryRoundId;
            }

            // Uses the same clamping as the credit check, so the server is charged 0 for free
            // rounds and for negative discounted prices.
            var totalCost = discount.IsFreeRound
                ? 0
                : Math.Max(discount.NewPrice, 0);

            var purchaseBundleStrategy = CreatePurchaseBundleStrategy(
                GetPurchaseCardsFailMessage(bundleModel, discount));

            var cardDiscountContext = BuildCardDiscountContext(discount);

            var executionResult = await purchaseBundleStrategy.ExecuteAsync(
                () => PurchaseBundleAsync(
                    bundleModel.BundleId,
                    totalCost,
                    0,
                    inventoryRoundId,
                    eventIds,
                    cardDiscountContext),
                DisposeToken);

            // The room is closed as cancelled only when the strategy reports cancellation and the
            // controller is still alive; successes, handled failures and cancellations after
            // shutdown all end here quietly.
            if (!executionResult.IsCancelled || !IsControllerAlive)
            {
                return;
            }

            DispatchBubblingEvent(new BingoRoomCompletedEvent(BingoGameCancelledResult.Default));
            Log.Error("Error during buying bundle.");
        }

        /// <summary>
        /// Reached only through the execution strategy, so exceptions thrown by the API call go to
        /// the handlers registered in CreatePurchaseBundleStrategy.
        /// </summary>
        private async Task PurchaseBundleAsync(int bundleId, int cardCost, int shadowCardId, int inventoryRoundId, int[] eventIds, object cardDiscountContext)
        {
            RoomModel room = _bingoSession.Room;
            PurchaseBundleResponse transactionResponse = await _purchaseApi.PurchaseBundleAsync(bundleId,
                cardCost, shadowCardId, inventoryRoundId, eventIds, room.RoomId, room.GameId, cardDiscountContext);
            // Module and indication updates are applied before rewards are claimed, and they are
            // applied whether or not any credit reward comes back.
            DispatchBubblingEvent(new RoomModulesUpdatedEvent(transactionResponse.city_modules));
            _indicationConfigCollector.Collect(transactionResponse.indication_config);

            // Free-card rewards are claimed, but their result does not affect whether the purchase
            // counts as successful.
            _rewardsManager.ClaimAll(RewardEvent.PurchaseSuccess, RewardType.FreeCards, RewardCollectedDispatchingMode.Local);
            var cityRewards = _rewardsManager.ClaimAll(RewardEvent.PurchaseSuccess, RewardType.Credits, RewardCollectedDispatchingMode.Local);

            // Success is judged only by credit rewards. For example, amounts 50 and -50 sum to 0
            // and are treated as a failure, the same as an empty list.
            bool isCityRewardCollected = cityRewards.Sum(r => r.Amount) != 0;

            if (!isCityRewardCollected)
            {
                // The error is reported with code 320 and an empty message, then raised to the
                // room as a game exception with the same code.
                _errorHandler.Handle(new ReportableError(320, "").WithIxtalorErrorContextBase());
                _eventAggregator.Room.RoomError.Raise(new BingoGameException(320, "Error during buying bundle."));
            }
            else
            {
                Log.Info("bundle has been purchased successfully.");
                _appSee.LogEvent(AppSeeEvents.BundlePurchased(_bingoSession.City.Name));
            }


        }

        /// <summary>
        /// NoResponseException and BadResponseException both raise the 109 registration error.
        /// ApiResponseException goes to the 320 purchase handler only when its code is outside
        /// ProcessingErrorCodes, and it carries the prebuilt fail message.
        /// </summary>
        private IExecutionStrategy CreatePurchaseBundleStrategy(string purchaseCardsFailMessage)
        {
            return _executionStrategyBuilderFactory()
                .ExecuteIf<NoResponseException>(HandleRegisterCardsFailAsync)
                .ExecuteIf<BadResponseException>(HandleRegisterCardsFailAsync)
                .ExecuteIf<ApiResponseException>(
                    320,
                    HandlePurchaseCardsFailAsync,
                    ex => !Array.Exists(ProcessingErrorCodes, e => e == ex.ErrorCode),
                    purchaseCardsFailMessage)
                .ShowErrorPopupIfRecoverableException(109, ViewContext, StopToken)
                .Build();
        }

        /// <summary>
        /// Built before the call so that the message captures the city card cost and the discount
        /// state at the moment of purchase.
        /// </summary>
        private string GetPurchaseCardsFailMessage(BundleModel bundleModel, SelectCardBundleDiscountModel discount)
        {
             return $"Error during buying bundle. CardCost: {_bingoSession.CityLevel.CardCost}; Bundle Id: {bundleModel.BundleId}, Price: {bundleModel.Price},  CardAmount: {bundleModel.CardAmount}; Discount IsFreeRound: {discount.IsFreeRound}, Sale: {discount.Sale}";
        }

        private Task HandlePurchaseCardsFailAsync(ApiResponseException ex)
        {
            // Keeps the original exception as the inner exception, unlike the registration-failure
            // path.
            _eventAggregator.Room.RoomError.Raise(new BingoGameException(320, "Error during buying bundle.", ex));
            return TaskUtils.CompletedTask;
        }

        /// <summary>
        /// Ignores the exception it receives and always raises a fixed 109 error.
        /// </summary>
        private Task HandleRegisterCardsFailAsync(Exception ex)
        {
            _eventAggregator.Room.RoomError.Raise(new BingoGameException(109,
                "Error during registration cards."));
            return TaskUtils.CompletedTask;
        }

        /// <summary>
        /// Only a card-discount bundle discount contributes a context; any other discount type, or
        /// none, sends null to the purchase API.
        /// </summary>
        private static object BuildCardDiscountContext(SelectCardBundleDiscountModel discount)
        {
            return discount.BundleDiscount is CardDiscountBundleDiscountModel cardDiscountBundleDiscountModel
                ? cardDiscountBundleDiscountModel.CardDiscountContext.BundleDiscountContext
                : null;
        }
    }
}
