/*
 * Drives the slot machine's on-screen UI layers: a generic base builds a view, shows it on the
 * canvas while the component runs, and pushes a state object through a list of presenters. The
 * lifecycle runs OnInitialize first, which creates the view, registers and adjusts presenters,
 * applies the initial state and hides. OnStart and OnStop then add and remove the view, and
 * OnDispose releases it. Every state change goes through UpdateUiState, which gives the same state
 * to each presenter in registration order and stores it as CurrentState. A top-bar layer moves the
 * collection panel out of the view into the scene layout's collections container. Its two variants
 * differ in which presenters they register and in whether they have a working win meter.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Store.Commands;
using BB.Features.User.Inventory.Collections;
using BB.Features.User.Inventory.Coins;
using BB.Features.Utils;
using BB.Slots.Common.Controllers.Events;
using BB.Slots.Common.Data;
using BB.Slots.Common.Info;
using BB.Slots.Common.Ui;
using BB.Slots.Common.Ui.Top;
using BB.Slots.Common.Ui.Top.Presenters.Common;
using BB.Slots.Common.Ui.Top.Presenters.V1;
using BB.Slots.Common.Ui.Top.Presenters.V2;
using BB.Slots.Common.Ui.Top.States;
using BB.Slots.Common.Ui.WinMeter;
using BB.Slots.Common.Views;
using BB.Slots.Common.Views.Top;
using BB.Slots.Common.Views.Top.V1;
using BB.Slots.Common.Views.Top.V2;
using BB.Slots.Common.Views.Wrappers;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Sounds;
using Monosyne;
using Monosyne.Components;
using BB.Features.Inventory.CollectionItems.Description;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Models.Collections;
using BB.Features.City;
using System.Threading.Tasks;
using BB.Controllers;
using System.Linq;
using Monosyne.Scene.V3;
using BB.Features.City.Models;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;

namespace BB.Slots.Common.Components.Loose
{
    /// <summary>
    /// TView is the view type created by the UI factory. TState is the value every registered
    /// presenter receives on each update.
    /// </summary>
    internal abstract class SlotUiComponentBase<TView, TState> : LooseSlotComponentBase, ISlotUi<TState>
        where TView : ISlotCityView
    {
        protected readonly IUiFactory UiFactory;
        protected readonly ISlotStateProvider SlotStateProvider;
        /// <summary>
        /// Filled only by RegisterPresenters during OnInitialize. Its order is the order in which
        /// UpdateUiState, AdjustPresenters and OnDispose visit presenters.
        /// </summary>
        protected readonly List<ISlotUiPresenter<TState>> Presenters;
        private readonly ISlotSceneNodesWrapper[] _wrappers;

        /// <summary>
        /// Starts false, so the Hide call at the end of OnInitialize really runs and the view
        /// begins invisible. Show and Hide compare against this flag, so repeated calls do nothing.
        /// </summary>
        protected bool IsHidden;

        protected TView View;

        /// <summary>
        /// The last state applied through UpdateUiState. Subclasses may also change its members
        /// directly without notifying presenters.
        /// </summary>
        protected TState CurrentState;

        protected abstract ITotalWinMeter WinMeter { get; }

        public abstract TState ActualState { get; }

        protected abstract void RegisterPresenters();

        protected abstract TState GetInitialState();

        protected SlotUiComponentBase(
            IUiFactory uiFactory,
            ISlotStateProvider slotStateProvider,
            ISlotSceneNodesWrapper[] wrappers)
        {
            UiFactory = uiFactory;
            SlotStateProvider = slotStateProvider;
            _wrappers = wrappers;
            Presenters = new List<ISlotUiPresenter<TState>>();
        }

        /// <summary>
        /// The view must exist before RegisterPresenters, because the presenter factories read View
        /// members. Presenters must exist before GetInitialState, because in V1 the win meter it
        /// touches is assigned while a presenter is created. Hiding comes last, so HideInternal
        /// runs once against a fully built component.
        /// </summary>
        protected override void OnInitialize()
        {
            View = CreateUi();
            RegisterPresenters();
            AdjustPresenters();
            CurrentState = GetInitialState();
            UpdateUiState(CurrentState);
            Hide();
        }

        protected override void OnStart()
        {
            // The view is attached only between OnStart and OnStop, so the component can be
            // started and stopped again without rebuilding it.
            Canvas.AddChild(View);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(View);
        }

        protected override void OnDispose()
        {
            // Removal from the canvas happens only in OnStop. Disposal here releases the view and
            // then each presenter.
            View.DisposeIfNotNull();
            foreach (var presenter in Presenters)
            {
                presenter.DisposeIfNotNull();
            }
        }

        /// <summary>
        /// Each wrapper wraps the view's Content node, in array order. With an empty array the view
        /// is returned as the factory built it.
        /// </summary>
        protected virtual TView CreateUi()
        {
            var view = UiFactory.Create<TView>();
            foreach (var slotSceneNodesWrapper in _wrappers)
            {
                slotSceneNodesWrapper.Wrap(view.Content);
            }
            return view;
        }

        public void Show()
        {
            // Returns early when already visible, so ShowInternal (and V1's event subscriptions)
            // runs only once per hidden-to-shown transition.
            if(!IsHidden)
                return;
            IsHidden = false;
            View.Content.Visible = true;
            ShowInternal();
        }

        protected virtual void ShowInternal()
        {
        }

        public void Hide()
        {
            // Returns early when already hidden, so HideInternal never runs twice in a row without
            // a Show in between.
            if(IsHidden)
                return;
            IsHidden = true;
            View.Content.Visible = false;
            HideInternal();
        }

        protected virtual void HideInternal()
        {
        }

        /// <summary>
        /// Presenters see the new state before CurrentState is replaced, so CurrentState still
        /// holds the previous state while they update. After that, one canvas update with zero
        /// elapsed time applies the result to the scene at once.
        /// </summary>
        public virtual void UpdateUiState(TState state)
        {
            foreach (var presenter in Presenters)
            {
                presenter.UpdateState(state);
            }
            CurrentState = state;
            Canvas.Update(GameTime.Zero);
        }

        /// <summary>
        /// Called once during initialization. In V1 it is called again on every panel UI state
        /// change event.
        /// </summary>
        protected virtual void AdjustPresenters()
        {
            foreach (var presenter in Presenters)
            {
                presenter.Adjust();
            }
        }
    }

    /// <summary>
    /// Adds the top bar's shared parts: the collection panel hosted outside the view, collection
    /// descriptions, the coin store shortcut and an initial state seeded from the win meter
    /// aggregator.
    /// </summary>
    internal abstract class TopUiComponentBase<TView> :
        SlotUiComponentBase<TView, TopUiState>,
        ISlotTopUi,
        ICollectionDescriptionFactory
        where TView : ITopUiView
    {
        protected readonly ISlotUserSession SlotSession;
        protected readonly ICollectionItemsDataRepository CollectionItemsRepository;
        private readonly IWinMeterAggregator _winMeterAggregator;
        private readonly IOpenStoreCommand _openStoreCommand;
        private readonly IOpenCollectionItemDescriptionCommand _openCollectionItemDescriptionCommand;
        private readonly ISlotScenesProvider _slotScenesProvider;
        protected readonly ICityFacade CityFacade;

        /// <summary>
        /// Taken out of the view in CreateUi. From then on it is attached to the layout's
        /// collections container only between OnStart and OnStop, and it is disposed on its own.
        /// </summary>
        protected AbstractNode CollectionItemsPanel;

        protected TopUiComponentBase(
            IUiFactory uiFactory,
            ISlotUserSession slotSession,
            ISlotStateProvider slotStateProvider,
            IWinMeterAggregator winMeterAggregator,
            ICollectionItemsDataRepository collectionItemsRepository,
            IOpenStoreCommand openStoreCommand,
            ISlotSceneNodesWrapper[] wrappers,
            IOpenCollectionItemDescriptionCommand openCollectionItemDescriptionCommand,
            ISlotScenesProvider slotScenesProvider,
            Func<int, ICityFacade> cityFacadeFactory) : base(uiFactory, slotStateProvider, wrappers)
        {
            SlotSession = slotSession;
            _winMeterAggregator = winMeterAggregator;
            CollectionItemsRepository = collectionItemsRepository;
            _openStoreCommand = openStoreCommand;
            _openCollectionItemDescriptionCommand = openCollectionItemDescriptionCommand;
            _slotScenesProvider = slotScenesProvider;
            // The city facade is created once, for the session's city id at construction time.
            // Later tier lookups all go through this same instance.
            CityFacade = cityFacadeFactory.Invoke(SlotSession.CityId);
        }

        /// <summary>
        /// Returns a copy, so callers such as ShowWinMeter can edit it without touching
        /// CurrentState until they pass it to UpdateUiState.
        /// </summary>
        public override TopUiState ActualState => CurrentState.Clone();

        protected override TView CreateUi()
        {
            var view = base.CreateUi();
            CollectionItemsPanel = view.CollectionPanel;
            // Detached so that adding View to the canvas does not also place the panel there.
            // OnStart puts it in the collections container instead.
            CollectionItemsPanel.RemoveFromParent();
            return view;
        }
        
        protected override void OnStart()
        {
            base.OnStart();
            _slotScenesProvider.Layout.CollectionsContainer.AddChild(CollectionItemsPanel);
        }

        protected override void OnStop()
        {
            base.OnStop();
            _slotScenesProvider.Layout.CollectionsContainer.RemoveChild(CollectionItemsPanel);
        }

        protected override void OnDispose()
        {
            // The panel is no longer a child of View, so it is disposed here explicitly before the
            // base disposes the view and the presenters.
            CollectionItemsPanel.DisposeIfNotNull();
            base.OnDispose();
        }

        /// <summary>
        /// The default state depends on whether bonus spins are active. When the aggregator's
        /// current data is anything other than WinIndicatorData.Empty, the meter is marked visible
        /// and its amount and progress are set straight to AnimateTo (progress toward AnimateGoal).
        /// In V2 these calls go to EmptyTotalWinMeter.Instance.
        /// </summary>
        protected override TopUiState GetInitialState()
        {
            var state = TopUiState.Default(SlotStateProvider.BonusSpins.IsActive);
            var windIndicatorData = _winMeterAggregator.Current;
            if (windIndicatorData != WinIndicatorData.Empty)
            {
                state.TotalWinMeterState.IsVisible = true;
                WinMeter.SetAmount(windIndicatorData.AnimateTo);
                WinMeter.SetProgress(windIndicatorData.AnimateTo, windIndicatorData.AnimateGoal);
            }

            return state;
        }

        /// <summary>
        /// The description opens on the current collection tier of the city, at the given item.
        /// </summary>
        public Task ShowCollectionDescriptionAsync(CollectionItem collectionItem)
        {
            // The tier is read when the method is called, not when the component is built, so it
            // reflects the city's tier at that moment.
            var tier = CityFacade.TiersInfo.GetCityTierInfo().CurrentCollectionTier;

            // The tier enum is cast to int for the command parameters. The city id comes from the
            // session's collection rather than from SlotSession.CityId.
            return _openCollectionItemDescriptionCommand.ExecuteAsync(this, ViewContext,
                new OpenCollectionItemDescriptionCommand.Parameters(SlotSession.Collection.CityId, (int)tier, collectionItem.Id, CityCategory.Slots));
        }

        /// <summary>
        /// Used as the BuyClicked handler of both variants. It opens the store on the money tab
        /// with a corner-exchange source context and passes null as the last argument.
        /// </summary>
        protected async void ShowCoinsStore()
        {
            await _openStoreCommand.ExecuteAsync(this, StoreTab.Money, StoreOpeningContext.CreateWithoutContext(StoreSourceType.CornerExchange), null);
        }
    }

    /// <summary>
    /// Top bar variant with a real total win meter and a city progress (piggy bank) bar. It also
    /// listens to machine events while visible.
    /// </summary>
    internal class TopUiV1Component : TopUiComponentBase<ITopUiV1View>
    {
        private readonly ISlotScenesProvider _slotScenesProvider;
        private readonly ISlotUserSession _slotSession;
        private readonly MachineEventsAggregator _aggregator;
        private readonly IMachineSoundModel _soundModel;
        private readonly ICoinsEventProducer _coinsEventProducer;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly ICollectionsEventProducer _collectionsEventProducer;

        /// <summary>
        /// Null until CreateTotalWinMeterPresenter runs inside RegisterPresenters. OnInitialize
        /// calls GetInitialState after that, so the meter is set by the time it is used there.
        /// </summary>
        private ITotalWinMeter _totalWinMeter;

        public TopUiV1Component(
            IUiFactory uiFactory,
            ISlotScenesProvider slotScenesProvider,
            ISlotStateProvider slotStateProvider,
            ISlotUserSession slotSession,
            MachineEventsAggregator aggregator,
            IMachineSoundModel soundModel,
            ICoinsEventProducer coinsEventProducer,
            IRewardViewFactory rewardViewFactory,
            ICollectionsEventProducer collectionsEventProducer,
            ICollectionItemsDataRepository collectionItemsRepository,
            IOpenStoreCommand openStoreCommand,
            IOpenCollectionItemDescriptionCommand openCollectionItemDescriptionCommand,
            IWinMeterAggregator winMeterAggregator,
            ISlotSceneNodesWrapper[] wrappers,
            Func<int, ICityFacade> cityFacadeFactory
            ) :
            base(
                uiFactory,
                slotSession,
                slotStateProvider,
                winMeterAggregator,
                collectionItemsRepository,
                openStoreCommand,
                wrappers,
                openCollectionItemDescriptionCommand,
                slotScenesProvider,
                cityFacadeFactory)
        {
            _slotScenesProvider = slotScenesProvider;
            _slotSession = slotSession;
            _aggregator = aggregator;
            _soundModel = soundModel;
            _coinsEventProducer = coinsEventProducer;
            _rewardViewFactory = rewardViewFactory;
            _collectionsEventProducer = collectionsEventProducer;
        }

        protected override ITotalWinMeter WinMeter => _totalWinMeter;

        /// <summary>
        /// This order is the update order, so the panel presenter always receives a state before
        /// the balance, buy-coins and city progress presenters.
        /// </summary>
        protected override void RegisterPresenters()
        {
            Presenters.Add(CreatePanelPresenter());
            Presenters.Add(CreateTotalWinMeterPresenter());
            Presenters.Add(CreateCollectionPresenter());
            Presenters.Add(CreateCollectionPanelPresenter());
            Presenters.Add(CreateBalancePresenter());
            Presenters.Add(CreateBuyCoinsPresenter());
            Presenters.Add(CreateCityProgressPresenter());
        }

        protected virtual ITopUiPresenter CreatePanelPresenter()
        {
            return new TopPanelV1Presenter(
                View.TopPanel,
                View.TopPanelRegularColor,
                View.TopPanelBonusColor,
                _slotScenesProvider.ColorData);
        }

        protected virtual ITopUiPresenter CreateTotalWinMeterPresenter()
        {
            // The win meter presenter pulses with the city container's frame pulse. Its
            // TotalWinMeter becomes the component's WinMeter.
            var totalWinMeterPresenter = new TotalWinMeterV1Presenter(View.TotalWinMeter, _slotScenesProvider.CityContainer.GetFramePulse(), _aggregator, _soundModel);
            _totalWinMeter = totalWinMeterPresenter.TotalWinMeter;
            return totalWinMeterPresenter;
        }

        protected virtual ITopUiPresenter CreateCollectionPresenter()
        {
            return new CollectionPresenter(
                View.OpenCollectionButton,
                View.CollectionStateText,
                _slotSession.Collection,
                CityFacade.TiersInfo.GetCityTierInfo().CurrentCollectionTier,
                _aggregator,
                _collectionsEventProducer);
        }

        protected virtual ITopUiPresenter CreateCollectionPanelPresenter()
        {
            return new CollectionTooltipV1Presenter(
                View.CollectionPanel,
                View.CollectionPanelRegularColor,
                View.CollectionPanelBonusColor,
                _slotScenesProvider.ColorData,
                _slotScenesProvider.ClickAnywhereNode,
                _rewardViewFactory,
                _slotSession,
                SlotStateProvider,
                _aggregator,
                _collectionsEventProducer,
                this);
        }

        private ITopUiPresenter CreateBalancePresenter()
        {
            return new BalanceV1Presenter(View.BalanceText, View.TopPanel.FramePulse, _coinsEventProducer, _slotSession.Balance, View.CoinAnimation);
        }

        private ITopUiPresenter CreateBuyCoinsPresenter()
        {
            var presenter = new BuyCoinsPresenter(View.BuyCoinsButton, _aggregator);
            // The subscription is made once, when the presenter is created.
            presenter.BuyClicked += ShowCoinsStore;
            return presenter;
        }

        private ITopUiPresenter CreateCityProgressPresenter()
        {
            return new CityProgressV1Presenter(View.PiggyBankBar, View.PiggyBankRewardText, View.TopPanel.FramePulse, _aggregator, _slotSession.CityProgress);
        }

        /// <summary>
        /// Re-adjusts every presenter without changing the state.
        /// </summary>
        private void UpdateUi()
        {
            AdjustPresenters();
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Pushes an all-hidden state to the presenters, which replaces CurrentState. The event
            // is then still passed to the base handler.
            if (e is HideTopUiEvent)
            {
                UpdateUiState(TopUiState.AllHidden());
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// Events are handled only while the UI is visible. HideInternal drops the same three
        /// subscriptions, so a hidden top bar ignores them.
        /// </summary>
        protected override void ShowInternal()
        {
            base.ShowInternal();
            _aggregator.CollectionsStateChanged.Subscribe(CollectionTooltipOnStateChanged);
            _aggregator.PanelUiStateChanged.Subscribe(UpdateUi);
            _aggregator.UpdateWinIndicator.Subscribe(ShowWinMeter);
        }

        protected override void HideInternal()
        {
            base.HideInternal();
            _aggregator.PanelUiStateChanged.Unsubscribe(UpdateUi);
            _aggregator.CollectionsStateChanged.Unsubscribe(CollectionTooltipOnStateChanged);
            _aggregator.UpdateWinIndicator.Unsubscribe(ShowWinMeter);
        }

        /// <summary>
        /// Only the arrival of an update matters; the tuple contents are ignored. It works on a
        /// copy of the current state, turns the win meter on and applies the copy.
        /// </summary>
        private void ShowWinMeter(Tuple<WinIndicatorData, RollupInfo> __)
        {
            var state = ActualState;
            state.TotalWinMeterState.IsVisible = true;
            UpdateUiState(state);
        }

        private void CollectionTooltipOnStateChanged(TooltipPresenterState state)
        {
            // This writes into CurrentState without calling presenters. The change is carried into
            // later ActualState copies, and so reaches presenters at the next UpdateUiState built
            // from one of them.
            CurrentState.CollectionToolipState = state;
        }
    }

    /// <summary>
    /// Top bar variant without a working win meter or city progress bar. It adds a collection
    /// reward presenter and points the balance placeholder at its coin icon.
    /// </summary>
    internal class TopUiV2Component : TopUiComponentBase<ITopUiV2View>
    {
        private readonly ICityCollectionProgressDataRepository _collectionProgressDataRepository;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly ICollectionsEventProducer _collectionsEventProducer;
        private readonly ISlotScenesProvider _slotScenesProvider;
        private readonly ICoinsEventProducer _coinsEventProducer;
        private readonly MachineEventsAggregator _machineEventsAggregator;
        private readonly IBalancePlaceholder _balancePlaceholder;
        private readonly ISlotInfoProvider _slotInfoProvider;

        public TopUiV2Component(IUiFactory uiFactory,
            ISlotUserSession slotSession,
            ISlotStateProvider slotStateProvider,
            ICollectionItemsDataRepository collectionItemsRepository,
            ICityCollectionProgressDataRepository collectionProgressDataRepository,
            IOpenCollectionItemDescriptionCommand openCollectionItemDescriptionCommand,
            IWinMeterAggregator winMeterAggregator,
            IRewardViewFactory rewardViewFactory,
            ICollectionsEventProducer collectionsEventProducer,
            ISlotScenesProvider slotScenesProvider,
            ICoinsEventProducer coinsEventProducer,
            IOpenStoreCommand openStoreCommand,
            MachineEventsAggregator machineEventsAggregator,
            ISlotSceneNodesWrapper[] wrappers,
            Func<int, ICityFacade> cityFacadeFactory,
            ISlotInfoProvider slotInfoProvider,
            IBalancePlaceholder balancePlaceholder) : 
            base(
                uiFactory,
                slotSession,
                slotStateProvider,
                winMeterAggregator,
                collectionItemsRepository,
                openStoreCommand,
                wrappers,
                openCollectionItemDescriptionCommand, 
                slotScenesProvider,
                cityFacadeFactory)
        {
            _collectionProgressDataRepository = collectionProgressDataRepository;
            _rewardViewFactory = rewardViewFactory;
            _collectionsEventProducer = collectionsEventProducer;
            _slotScenesProvider = slotScenesProvider;
            _coinsEventProducer = coinsEventProducer;
            _machineEventsAggregator = machineEventsAggregator;
            _slotInfoProvider = slotInfoProvider;
            _balancePlaceholder = balancePlaceholder;
        }

        protected override void OnStart()
        {
            base.OnStart();
            // The placeholder targets this view's coin icon from the first start on. It is reset
            // only on dispose, not on stop.
            _balancePlaceholder.SetTarget(View.CoinIcon);
        }

        protected override void OnDispose()
        {
            // Resets whatever target the placeholder holds at disposal time, which is not
            // necessarily this view's coin icon.
            _balancePlaceholder.ResetTarget(_balancePlaceholder.Target);
            base.OnDispose();
        }

        /// <summary>
        /// V2 has no win meter, so GetInitialState's amount and progress calls go to this shared
        /// empty instance.
        /// </summary>
        protected override ITotalWinMeter WinMeter => EmptyTotalWinMeter.Instance;

        protected override void RegisterPresenters()
        {
            Presenters.Add(CreatePanelPresenter());
            Presenters.Add(CreateCollectionPresenter());
            Presenters.Add(CreateCollectionPanelPresenter());
            Presenters.Add(CreateCollectionRewardPresenter());
            Presenters.Add(CreateBalancePresenter());
            Presenters.Add(CreateBuyCoinsPresenter());
        }

        protected virtual ITopUiPresenter CreatePanelPresenter()
        {
            return new TopPanelV2Presenter(
                View.TopPanel);
        }
        protected virtual ITopUiPresenter CreateCollectionPresenter()
        {
            return new CollectionPresenter(
                View.OpenCollectionButton,
                View.CollectionStateText,
                SlotSession.Collection,
                CityFacade.TiersInfo.GetCityTierInfo().CurrentCollectionTier,
                _machineEventsAggregator,
                _collectionsEventProducer);
        }

        protected virtual ITopUiPresenter CreateCollectionPanelPresenter()
        {
            // Takes the first city-level-1 collection reward whose type is
            // CollectionCheckpointReward. When none exists, FirstOrDefault yields null, and that
            // null is passed to the tooltip presenter.
            var thirdCollectionCheckpoint = CityFacade.GetCityLevelRewards(1, RewardCategories.Collections)
                .FirstOrDefault(r => r.Type == RewardType.CollectionCheckpointReward);
            return new CollectionTooltipV2Presenter(
                View.CollectionPanel,
                View.CollectionPanelFakeButton,
                _slotScenesProvider.ClickAnywhereNode,
                _rewardViewFactory,
                SlotSession,
                SlotStateProvider,
                _machineEventsAggregator,
                _collectionsEventProducer,
                this,
                View.RewardContainer,
                View.CollectionRewardText,
                SlotSession.Collection,
                thirdCollectionCheckpoint,
                _collectionProgressDataRepository);
        }

        private ITopUiPresenter CreateCollectionRewardPresenter()
        {
            // Shares the session collection, the event aggregator and the progress repository with
            // the collection tooltip presenter.
            return new CityCollectionProgressRewardV2Presenter(
                View.JackpotText,
                View.TooltipContainer,
                SlotSession.Collection,
                _machineEventsAggregator,
                _collectionsEventProducer,
                _collectionProgressDataRepository);
        }

        private ITopUiPresenter CreateBalancePresenter()
        {
            return new BalanceV2Presenter(View.BalanceText, View.TopPanel.FramePulse, _coinsEventProducer, SlotSession.Balance);
        }

        private ITopUiPresenter CreateBuyCoinsPresenter()
        {
            var presenter = new BuyCoinsPresenter(View.BuyCoinsButton, _machineEventsAggregator);
            // Same store shortcut as in V1.
            presenter.BuyClicked += ShowCoinsStore;
            return presenter;
        }
    }
}
