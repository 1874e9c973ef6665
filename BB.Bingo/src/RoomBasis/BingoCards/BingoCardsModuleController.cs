/*
 * Runs the bingo cards part of a room through its lifecycle. When initialized it registers five
 * priority items, when loaded it loads the module's mandatory asset bundles, and when started it
 * subscribes to room events; on stop it unsubscribes and on dispose it unregisters the items. When
 * a card config arrives it converts the card data into card models, builds a layout controller for
 * them through an injected factory and adds it as a child controller. When the round summary
 * starts it clears the daub events and removes that controller. Room updates feed the instant-daub
 * flag and daub XP into the shared cards info provider, which the constructor first seeds from the
 * session's city level.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.BingoCards.Common.Communication;
using BB.Bingo.RoomBasis.BingoCards.RoundLayout;
using BB.Bingo.RoomBasis.BingoCards.RoundSummary;
using BB.Controllers;
using BB.Utils;
using JetBrains.Annotations;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.BingoCards
{
    [UsedImplicitly]
    internal class BingoCardsModuleController : ModuleControllerBase
    {
        [NotNull] private readonly IBingoCardsDataConverter _bingoCardsDataConverter;
        [NotNull] private readonly BingoEventAggregator _bingoEventAggregator;
        [NotNull] private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        [NotNull] private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        [NotNull] private readonly IBingoSession _bingoSession;
        [NotNull] private readonly IBingoCardsInfoProvider _bingoCardsInfoProvider;
        [NotNull] private readonly IBingoCardsCommunicationService _bingoCardsCommunicationService;
        /// <summary>
        /// Invoked on every OnStart to get the command that registers the round summary state
        /// factory.
        /// </summary>
        [NotNull] private readonly Func<IBingoCardsStateFactoryRegistrationCommand> _bingoCardsSummaryRegistrationFunc;
        /// <summary>
        /// Invoked on every card config, so the layout controller factory is obtained at that
        /// moment rather than at construction.
        /// </summary>
        [NotNull] private readonly Func<IBingoCardLayoutControllerFactory> _bingoCardLayoutControllerFactoryFunc;

        /// <summary>
        /// Built once in the constructor for this module's Id and its mandatory bundle ids; the
        /// bundles are loaded in OnLoadAsync.
        /// </summary>
        [NotNull] private readonly ILoader _moduleAssetsLoader;
        /// <summary>
        /// Null until the first card config arrives; it then holds the controller that
        /// OnBingoRoundSummaryStarted passes to RemoveController.
        /// </summary>
        [CanBeNull] private CardLayoutControllerBase _cardLayoutController;

        /// <summary>
        /// The five priority items are set in OnInitialize and handed back to the priority service
        /// in OnDispose under the same type argument, so disposal relies on initialization having
        /// run.
        /// </summary>
        private ObservablePriorityItem<BingoCardViewFactoryPriority> _cardViewFactoryPriorityItem;
        private ObservablePriorityItem<BingoCardsFactoryPriority> _cardFactoryPriorityItem;
        private ObservablePriorityItem<ModApplyStrategyFactoryPriority> _modApplierStrategyFactoryPriorityItem;
        private ObservablePriorityItem<BingoCardsSummaryRegistrationPriority> _cardsSummaryRegistrationPriorityItem;
        private ObservablePriorityItem<BingoCardLayoutPriority> _cardsLayoutPriorityItem;

        public BingoCardsModuleController(
            [NotNull] IBingoCardsDataConverter bingoCardsDataConverter,
            [NotNull] BingoEventAggregator bingoEventAggregator,
            [NotNull] IBingoRoomPriorityService bingoRoomPriorityService,
            [NotNull] IBffModuleInfoProvider bffModuleInfoProvider,
            [NotNull] IBingoSession bingoSession,
            [NotNull] IBingoCardsInfoProvider bingoCardsInfoProvider,
            [NotNull] IBingoCardsCommunicationService bingoCardsCommunicationService,
            [NotNull] Func<IBingoCardsStateFactoryRegistrationCommand> bingoCardsSummaryRegistrationFunc,
            [NotNull] Func<IBingoCardLayoutControllerFactory> bingoCardLayoutControllerFactoryFunc,
            [NotNull] IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            [NotNull] IBingoCardsPathResolver bingoCardsPathResolver)
        {
            _bingoCardsDataConverter = bingoCardsDataConverter;
            _bingoEventAggregator = bingoEventAggregator;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoSession = bingoSession;
            _bingoCardsInfoProvider = bingoCardsInfoProvider;
            _bingoCardsCommunicationService = bingoCardsCommunicationService;
            _bingoCardsSummaryRegistrationFunc = bingoCardsSummaryRegistrationFunc;
            _bingoCardLayoutControllerFactoryFunc = bingoCardLayoutControllerFactoryFunc;

            // Seeds daub XP from the session's city level so the provider has a value before any
            // room update; OnRoomUpdated overwrites it when an update carries DAUB_XP.
            _bingoCardsInfoProvider.DaubXp = bingoSession.CityLevel.DaubXp;
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(bingoCardsInfoProvider.Id)
                .WithMandatoryBundles(bingoCardsPathResolver.GetMandatoryBundleIds())
                .Build();
        }

        protected override void OnInitialize()
        {
            // Each item is registered under a fixed name, starts at its type's Default priority
            // and is passed true; the returned item is the handle later given to UnregisterItem.
            _cardViewFactoryPriorityItem =
                _bingoRoomPriorityService.RegisterItemFor<BingoCardViewFactoryPriority>(
                    "BingoCardViewFactory",
                    BingoCardViewFactoryPriority.Default,
                    true);
            _cardFactoryPriorityItem =
                _bingoRoomPriorityService.RegisterItemFor<BingoCardsFactoryPriority>(
                    "BingoCardsFactory",
                    BingoCardsFactoryPriority.Default,
                    true);
            _modApplierStrategyFactoryPriorityItem =
                _bingoRoomPriorityService.RegisterItemFor<ModApplyStrategyFactoryPriority>(
                    "ModApplyStrategyFactory",
                    ModApplyStrategyFactoryPriority.Default,
                    true);
            _cardsSummaryRegistrationPriorityItem =
                _bingoRoomPriorityService.RegisterItemFor<BingoCardsSummaryRegistrationPriority>(
                    "BingoCardsSummaryPriority",
                    BingoCardsSummaryRegistrationPriority.Default,
                    true);

            _cardsLayoutPriorityItem = _bingoRoomPriorityService.RegisterItemFor<BingoCardLayoutPriority>(
                "BingoCardLayoutPriority",
                BingoCardLayoutPriority.Default,
                true);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            // The base load runs first; if the token is cancelled by then, the method returns
            // normally and the bundles are not loaded.
            await base.OnLoadAsync(token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.BingoCardsConfigReceived.Subscribe(OnBingoCardsConfigReceived);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnBingoRoundSummaryStarted);
            // Room updates use SubscribeWithReplay, unlike the two room events above, which use
            // plain Subscribe.
            _bingoEventAggregator.Service.RoomUpdated.SubscribeWithReplay(OnRoomUpdated);

            // The summary state factory is registered again on each start, after the
            // subscriptions.
            RegisterBingoCardsSummaryStatesFactory();
        }

        protected override void OnStop()
        {
            // Removes the three handlers added in OnStart; the layout controller and the
            // registered summary factory are not touched here.
            _bingoEventAggregator.Room.BingoCardsConfigReceived.Unsubscribe(OnBingoCardsConfigReceived);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnBingoRoundSummaryStarted);
            _bingoEventAggregator.Service.RoomUpdated.Unsubscribe(OnRoomUpdated);
        }

        protected override void OnDispose()
        {
            // Releases the five priority items registered in OnInitialize, each under the type it
            // was registered with.
            _bingoRoomPriorityService.UnregisterItem<BingoCardViewFactoryPriority>(_cardViewFactoryPriorityItem);
            _bingoRoomPriorityService.UnregisterItem<BingoCardsFactoryPriority>(_cardFactoryPriorityItem);
            _bingoRoomPriorityService.UnregisterItem<ModApplyStrategyFactoryPriority>(_modApplierStrategyFactoryPriorityItem);
            _bingoRoomPriorityService.UnregisterItem<BingoCardsSummaryRegistrationPriority>(_cardsSummaryRegistrationPriorityItem);
            _bingoRoomPriorityService.UnregisterItem<BingoCardLayoutPriority>(_cardsLayoutPriorityItem);
        }

        private void OnRoomUpdated([NotNull] BingoRoomUpdateDataModel model)
        {
            // Each setting is optional in the update, and only a present value is copied. Example:
            // an update with DAUB_XP set to 5 and instant_daub_enabled empty sets DaubXp to 5 and
            // keeps the current instant-daub setting.
            if (model.instant_daub_enabled.HasValue)
            {
                _bingoCardsInfoProvider.ShouldReportValidDaubToServerInstantly = model.instant_daub_enabled.Value;
            }

            if (model.DAUB_XP.HasValue)
            {
                _bingoCardsInfoProvider.DaubXp = model.DAUB_XP.Value;
            }
        }

        private void OnBingoCardsConfigReceived([ItemNotNull] [NotNull] BingoCardDataModel[] cards)
        {
            // When the bff module is active but no bundle has been selected, a room error with
            // code 30002 and the current round id is raised, and neither seen cards are sent nor
            // cards built. When the bff module is inactive, bundle selection is not checked.
            if (_bffModuleInfoProvider.IsActive && !_bffModuleInfoProvider.IsBundleSelected)
            {
                _bingoEventAggregator.Room.RoomError.Raise(
                    new BingoGameException(
                        30002,
                        $"Not selected bff bundle at start round. RoundId: {_bingoSession.Round.Id}."));
                return;
            }

            // Reached only after the bff check; seen cards are reported before the layout is
            // built.
            _bingoCardsCommunicationService.SendSeenCards();

            BingoCardDataModel[] bingoCardDataModels = cards;
            // Converts each data model in order into a card model, building an array of the known
            // length; three received cards give three models in the same order.
            BingoCardModel[] bingoCardModels = bingoCardDataModels
                .Select(_bingoCardsDataConverter.ToModel)
                .ToArray(bingoCardDataModels.Length);

            Parameters parameters = new Parameters(bingoCardModels);

            // A factory is resolved for each config and creates the layout controller from the
            // parameters and this module's ViewContext and Canvas. The result is stored for later
            // removal and attached through AddController.
            IBingoCardLayoutControllerFactory cardLayoutControllerFactory = _bingoCardLayoutControllerFactoryFunc();
            _cardLayoutController = cardLayoutControllerFactory.CreateCardLayoutController(parameters, ViewContext, Canvas);
            AddController(_cardLayoutController);
        }

        private void OnBingoRoundSummaryStarted()
        {
            // Clears the ValidDaub and ValidDaubProcessed events before removing the current
            // layout controller, passing true to RemoveController.
            _bingoEventAggregator.Room.ValidDaub.Clear();
            _bingoEventAggregator.Room.ValidDaubProcessed.Clear();
            RemoveController(_cardLayoutController, true);
        }

        private void RegisterBingoCardsSummaryStatesFactory()
        {
            // Resolves a registration command and executes it straight away; nothing is kept from
            // it.
            _bingoCardsSummaryRegistrationFunc().Execute();
        }
    }
}
