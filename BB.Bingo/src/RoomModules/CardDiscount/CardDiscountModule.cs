/*
 * Wires the card discount feature into a bingo room and drives it during play. CardDiscountModule
 * registers the converter and a "Bingo"-scoped info provider directly, and passes the controllers,
 * views, API, communication service and discount provider to a ModuleBootstrapper through
 * LoadAtBootstrap. CardDiscountModuleController holds one priority item under the
 * "BundlesDiscountProvider" key. When that item is on top, the controller adds the discount
 * widget, the select-bundle rack and, on some paths, the tooltip; when the item loses the top
 * spot, it removes them. Buying cards turns the item off, a round summary turns it back on, and a
 * Discount25 boost refetches the discount before turning it on with the tooltip.
 */
using BB.Bingo.Common;
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Session;
using BB.Bingo.Common.Utils;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.CardDiscount.BffDiscountTooltip;
using BB.Bingo.RoomModules.CardDiscount.BffDiscountTooltip.Views;
using BB.Bingo.RoomModules.CardDiscount.BffDiscountWidget;
using BB.Bingo.RoomModules.CardDiscount.BffDiscountWidget.Views;
using BB.Bingo.RoomModules.CardDiscount.Common;
using BB.Bingo.RoomModules.CardDiscount.Communication.Service;
using BB.Bingo.RoomModules.CardDiscount.SelectBundle;
using BB.Bingo.RoomModules.CardDiscount.Communication.Api;
using BB.Bingo.Common.Extentions;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using System;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Boosts;
using BB.Features.Boosts.Models;
using BB.Features.Composition.Infra;
using Core;
using Ioc;
using Monosyne.Scene.V3;
using BB.Bingo.RoomModules.CardDiscount.Common.Models;
using BB.Features.Communication.Authentication.Dto.RoomModules.CardDiscount;

namespace BB.Bingo.RoomModules.CardDiscount
{
    public class CardDiscountModule : ICompositionModule
    {
        /// <summary>
        /// Registers the parts that sit outside the bootstrapped set; the info provider is also
        /// exposed as IModuleCollector and shared within the lifetime scope tagged "Bingo".
        /// </summary>
        public void Load(ContainerBuilder builder)
        {
            // LoadAtBootstrap is not called here; it reaches the container only through the
            // ModuleSource passed to ModuleBootstrapper as its ICompositionModule parameter.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<ICardDiscountInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            builder.Register<ICardDiscountDataConverter, CardDiscountDataConverter>();
            builder.Register<ICardDiscountInfoProvider, CardDiscountInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
        }

        /// <summary>
        /// The two controllers that take IBingoRoomLayoutView both resolve the instance registered
        /// under the name "BingoRoomLayout", so they share one layout view.
        /// </summary>
        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<CardDiscountModuleController, ICardDiscountInfoProvider>>();
            
            builder.RegisterController<CardDiscountModuleController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<BffDiscountWidgetController>();
            builder.RegisterController<BffDiscountTooltipController>();
            builder.RegisterController<CardDiscountSelectBundleRackController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<ICardDiscountViewsFactory, CardDiscountViewsFactory>();

            builder.Register<ICardDiscountPathResolver, CardDiscountPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IBffDiscountWidgetView, BffDiscountWidgetView>().ExternallyOwned();
            builder.Register<IBffDiscountTooltipView, BffDiscountTooltipView>().ExternallyOwned();
            
            // The key "BundlesDiscountProvider" and the CardDiscount priority match the values the
            // controller uses for its priority item in OnInitialize and when subscribing to
            // priority changes, so they must be kept in step.
            builder.RegisterByPriority<IBundlesDiscountProvider, CardDiscountBundlesDiscountProvider, BundlesDiscountProviderPriority>("BundlesDiscountProvider", BundlesDiscountProviderPriority.CardDiscount);
            builder.Register<ICardDiscountApi, CardDiscountApi>();
            builder.Register<ICardDiscountCommunicationService, CardDiscountCommunicationService>();
        }
    }

    /// <summary>
    /// Each child controller field is null while that child is not added, and the Add and Remove
    /// helpers keep this rule, so repeated priority changes do not stack duplicate widgets or
    /// racks.
    /// </summary>
    internal class CardDiscountModuleController : ModuleControllerBase
    {
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBoostsManager _boostsManager;
        private readonly ICardDiscountInfoProvider _cardDiscountInfoProvider;
        private readonly IBingoSession _bingoSession;
        private readonly ICardDiscountCommunicationService _cardDiscountCommunicationService;
        private readonly IOverlayFactory _overlayFactory;
        private ObservablePriorityItem<BundlesDiscountProviderPriority> _bundlesDiscountProviderPriorityItem;
        private ControllerBase _bffDiscountWidgetController;
        private ControllerBase _bffDiscountTooltipController;
        private ControllerBase _selectBundleRackController;
        /// <summary>
        /// Holds the action that adds the child controllers; SetActivationStrategy only replaces
        /// it, and it runs only through ExecuteActivationStrategy.
        /// </summary>
        private Action _activationStrategy;

        public CardDiscountModuleController(IBingoRoomLayoutView bingoRoomLayoutView, ICreateControllerCommand createControllerCommand,
            IBingoRoomPriorityService bingoRoomPriorityService, ICardDiscountInfoProvider cardDiscountInfoProvider, 
            IBoostsManager boostsManager, IBingoSession bingoSession, IOverlayFactory overlayFactory,
            ICardDiscountCommunicationService cardDiscountCommunicationService, BingoEventAggregator eventAggregator)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _createControllerCommand = createControllerCommand;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _eventAggregator = eventAggregator;
            _boostsManager = boostsManager;
            _bingoSession = bingoSession;
            _overlayFactory = overlayFactory;
            _cardDiscountCommunicationService = cardDiscountCommunicationService;
            _cardDiscountInfoProvider = cardDiscountInfoProvider;
            // Starts with the tooltip variant, so a top-priority run before any round summary or
            // boost also adds the tooltip.
            SetActivationStrategy(true);
        }

        public override bool HasFastInitialization => true;
        private bool IsCardDiscountAvailable => _cardDiscountInfoProvider.IsWidgetModelAvailable;
        /// <summary>
        /// Relies on the item created in OnInitialize; before that call the field is still null.
        /// </summary>
        private bool IsCardDiscountWithTopPriority => _bingoRoomPriorityService.IsTopPriority(_bundlesDiscountProviderPriorityItem);

        /// <summary>
        /// The item's starting availability is whatever the info provider reports at this moment;
        /// later changes reach it through the IsAvailable assignments below.
        /// </summary>
        protected override void OnInitialize() =>
            _bundlesDiscountProviderPriorityItem = _bingoRoomPriorityService.RegisterItemFor("BundlesDiscountProvider", BundlesDiscountProviderPriority.CardDiscount, IsCardDiscountAvailable);

        /// <summary>
        /// Each subscription here is undone in OnStop with the same handler method.
        /// </summary>
        protected override void OnStart()
        {
            _boostsManager.BoostActivated += OnBoostActivated;
            _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _bingoRoomPriorityService.SubscribeToPriorityChange("BundlesDiscountProvider", OnDiscountPriorityChanged);
        }

        protected override void OnStop()
        {
            _boostsManager.BoostActivated -= OnBoostActivated;
            _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _bingoRoomPriorityService.UnsubscribeFromPriorityChange("BundlesDiscountProvider", OnDiscountPriorityChanged);
        }

        protected override void OnDispose()
            => _bingoRoomPriorityService.UnregisterItem(_bundlesDiscountProviderPriorityItem);

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // If card discount is already on top, the tooltip variant is chosen again and run
                // at once; the event counts as handled in both branches and is not passed to the
                // base class.
                case RoomBasisWasActivated _:
                    if (IsCardDiscountWithTopPriority)
                    {
                        SetActivationStrategy(true);
                        ExecuteActivationStrategy();
                    }
                    return true;
            }

            return base.HandleEvent(e);
        }
        
        /// <summary>
        /// Runs whichever strategy was set last, so the tooltip depends on the last activation
        /// path: room activation or a boost adds it, a round summary does not. Losing top priority
        /// removes all three children.
        /// </summary>
        private void OnDiscountPriorityChanged()
        {
            if (IsCardDiscountWithTopPriority)
            {
                ExecuteActivationStrategy();
                return;
            }
            RemoveCardDiscountControllers();
        }

        private void OnCardsBuying(int cardsCount)
        {
            // Once cards are being bought, the item is marked unavailable, and boost activations
            // are ignored until the next round summary attaches the handler again.
            DeactivateCardDiscountPriority();
            _boostsManager.BoostActivated -= OnBoostActivated;
        }

        private void OnRoundSummaryStarted()
        {
            // Reactivation after a round summary uses the variant without the tooltip.
            TryActivateCardDiscountPriority(false);
            // Removing before adding leaves exactly one subscription, because removing a handler
            // that is not attached does nothing and OnStart may already have attached it.
            _boostsManager.BoostActivated -= OnBoostActivated;
            _boostsManager.BoostActivated += OnBoostActivated;
        }

        private void RemoveCardDiscountControllers()
        {
            RemoveDiscountWidgetController();
            RemoveDiscountTooltipController();
            RemoveSelectBundleRackController();
        }

        private void DeactivateCardDiscountPriority() => _bundlesDiscountProviderPriorityItem.IsAvailable = false;

        /// <summary>
        /// The strategy is set before availability is written, so any priority change raised by
        /// that write already sees the right variant.
        /// </summary>
        private void TryActivateCardDiscountPriority(bool withTooltip)
        {
            SetActivationStrategy(withTooltip);
            _bundlesDiscountProviderPriorityItem.IsAvailable = IsCardDiscountAvailable;
        }

        /// <summary>
        /// The closure captures withTooltip; for example, SetActivationStrategy(false) yields an
        /// action that adds the widget and the rack but never the tooltip.
        /// </summary>
        private void SetActivationStrategy(bool withTooltip) =>
            _activationStrategy = () =>
            {
                AddBffDiscountWidgetController();
                AddSelectBundleRackController();
                if (withTooltip) AddBffDiscountTooltipController();
            };

        private void ExecuteActivationStrategy() => _activationStrategy();

        private void RemoveDiscountWidgetController()
        {
            // When no widget is present, removal does nothing; clearing the field afterwards lets
            // AddBffDiscountWidgetController create a fresh widget later.
            if (_bffDiscountWidgetController == null) return;
            RemoveController(_bffDiscountWidgetController, true);
            _bffDiscountWidgetController = null;
        }

        private void RemoveDiscountTooltipController()
        {
            if (_bffDiscountTooltipController == null) return;
            RemoveController(_bffDiscountTooltipController, true);
            _bffDiscountTooltipController = null;
        }

        private void RemoveSelectBundleRackController()
        {
            if (_selectBundleRackController == null) return;
            RemoveController(_selectBundleRackController, true);
            _selectBundleRackController = null;
        }

        private void AddBffDiscountWidgetController()
        {
            // Returning early keeps a single widget even when the strategy runs several times.
            if (_bffDiscountWidgetController != null) return;
            var container = _bingoRoomLayoutView.GetPurchaseBundlesView().BffDiscountWidgetPlaceholder;
            _bffDiscountWidgetController =
                _createControllerCommand.CreateAndAddController<BffDiscountWidgetController>(this, null, ViewContext, container);
        }

        private void AddBffDiscountTooltipController()
        {
            // The tooltip is placed in the placeholder over the first card selection rack, index
            // 0.
            var container = _bingoRoomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder(0);
            _bffDiscountTooltipController =
                _createControllerCommand.CreateAndAddController<BffDiscountTooltipController>(this, null, ViewContext, container);
        }

        private void AddSelectBundleRackController()
        {
            // The rack is created without a container argument, unlike the widget and the tooltip.
            if (_selectBundleRackController != null) return;
            _selectBundleRackController = 
                _createControllerCommand.CreateAndAddController<CardDiscountSelectBundleRackController>(this, null, ViewContext);
        }

        /// <summary>
        /// Runs as async void from the boost event. After the boost's type is cast to
        /// RoomBoostModelType, only Discount25 leads to a fetch; any other type returns at once.
        /// </summary>
        private async void OnBoostActivated(BoostModel model)
        {
            if ((RoomBoostModelType)model.Type != RoomBoostModelType.Discount25)
                return;
            
            // The item is made unavailable before the request, so the discount stays off while new
            // data loads.
            DeactivateCardDiscountPriority();
            OperationResult<CardDiscountDto> cardDiscountOperationResult;
            // The using block disposes the spinner overlay as soon as the await completes or
            // throws, so the spinner never outlives the request.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                cardDiscountOperationResult =
                    await _cardDiscountCommunicationService.GetCardDiscountAsync(_bingoSession.City.Id, ViewContext, StopToken);
            }

            // If the request was cancelled through StopToken, or the controller was stopped or
            // disposed during the await, the result is dropped and the item stays unavailable.
            if (cardDiscountOperationResult.IsCancelled || IsControllerDead) return;
            _cardDiscountInfoProvider.UpdateInfoModel(cardDiscountOperationResult.Result);
            // Availability is recomputed from the refreshed info provider, with the tooltip
            // variant set for the next top-priority run.
            TryActivateCardDiscountPriority(true);
        }
    }
}
