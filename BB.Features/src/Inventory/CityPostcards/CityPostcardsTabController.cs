/*
 * Drives the inventory screen of city postcards, where each tab is a city category and the active
 * tab hosts a child postcards controller inside the view's placeholder. Each category's view
 * models are built on first request and then cached for the life of this controller, so later
 * events update those cached objects in place instead of rebuilding them. OnInitialize creates the
 * view, picks the starting tab from the requested city and subscribes to collection and ticket
 * events. OnStart and OnStop pair up the view, subscription and unlock handlers and the
 * collection-pass widget, and OnDisposeInternal releases what OnInitialize subscribed. The four
 * event handlers only touch view models of the currently active tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.Controllers.MultiTab;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.CityPreview;
using BB.Features.CollectionPass.InventoryWidget;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.Inventory.CityPostcards.Models;
using BB.Features.Inventory.CityPostcards.Views;
using BB.Features.Inventory.Events;
using BB.Features.Models.Collections;
using BB.Features.Settings;
using BB.Features.Stars.Models;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using BB.Features.User.Inventory.Collections;
using BB.Features.User.Inventory.CityTicket;
using BB.ScreenTracking;

namespace BB.Features.Inventory.CityPostcards
{
    /// <summary>
    /// Tabs are keyed by CityCategory, and the tab configuration comes from a
    /// CityPostcardsTabConfigurationsProvider handed to the base at construction.
    /// </summary>
    public class CityPostcardsTabController : MultiTabControllerWithResultBase<CityCategory>
    {
        #region Parameters

        /// <summary>
        /// The requested CityId picks the starting tab through its city's category, and it is
        /// forwarded only to the child controller of that first tab.
        /// </summary>
        public class Parameters
        {
            public readonly int CityId;
            
            public Parameters(int cityId) { CityId = cityId; }
        }

        #endregion

        #region Data

        readonly IUiFactory _uiFactory;
        readonly IControllerFactory _controllerFactory;
        readonly ICitiesRepository _citiesRepository;
        readonly IUnockCityEventProducer _unockCityEventProducer;
        readonly InventoryInfo _inventoryInfo;
        readonly Func<int, GameSession, ICityFacade> _cityFacadeFactory;
        readonly ICityPreviewFacade _cityPreviewFacade;
        readonly Parameters _parameters;
        readonly ISubscriptionFacade _eliteSubscriptionFacade;
        readonly GameSession _gameSession;
        readonly IScreenTracker _screenTracker;
        readonly ICollectionPassInventoryWidgetPresenter _collectionPassInventoryWidgetPresenter;
        readonly IGradualUnlockFacade _gradualUnlockFacade;
        readonly IGameSettings _gameSettings;
        readonly ICollectionsEventProducer _collectionsEventProducer;
        readonly IStaticDataRepository _staticDataRepository;
        readonly ICityTicketEventProducer _cityTicketEventProducer;
        /// <summary>
        /// Stays null until OnInitialize runs, and OnStart, OnStop, HandleEvent and
        /// OnDisposeInternal all dereference it, so they depend on initialization having happened
        /// first.
        /// </summary>
        ICityPostcardsTabView _view;
        /// <summary>
        /// Records whether StartAsync was called, so that OnStop calls Stop only on a presenter it
        /// actually started.
        /// </summary>
        bool _isCollectionPassWidgetStarted;
        /// <summary>
        /// These four caches stay null until their matching property is first read and are never
        /// cleared afterwards.
        /// </summary>
        CityPostcardViewModel[] _bingoViewModels;
        CityPostcardViewModel[] _specialViewModels;
        CityPostcardViewModel[] _slotsViewModels;
        CityPostcardViewModel[] _seasonalViewModels;

        #endregion
        #region ViewModels

        /// <summary>
        /// The null-coalescing assignment builds each array once. Filters such as the
        /// gradual-unlock check therefore apply as they stood at first access, and a city that
        /// becomes showable later does not appear in an array that was already built.
        /// </summary>
        CityPostcardViewModel[] BingoViewModels => _bingoViewModels ?? (_bingoViewModels = CreateBingoViewModels());
        CityPostcardViewModel[] SpecialViewModels => _specialViewModels ?? (_specialViewModels = CreateSpecialViewModels());
        CityPostcardViewModel[] SlotsViewModels => _slotsViewModels ?? (_slotsViewModels = CreateSlotsViewModels());
        CityPostcardViewModel[] SeasonalViewModels => _seasonalViewModels ?? (_seasonalViewModels = CreateSeasonalViewModels());

        #endregion
        #region Constructor

        public CityPostcardsTabController(
            IUiFactory uiFactory,
            IControllerFactory controllerFactory,
            ICitiesRepository citiesRepository,
            InventoryInfo inventoryInfo,
            IGameSessionProvider gameSessionProvider,
            IUnockCityEventProducer unockCityEventProducer,
            Func<int, GameSession, ICityFacade> cityFacadeFactory,
            Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory,
            ICityPreviewFacade cityPreviewFacade,
            Parameters parameters,
            IScreenTracker screenTracker,
            ICollectionPassInventoryWidgetPresenter collectionPassInventoryWidgetPresenter,
            IGradualUnlockFacade gradualUnlockFacade,
            IGameSettings gameSettings,
            ICollectionsEventProducer collectionsEventProducer,
            IStaticDataRepository staticDataRepository,
            ICityTicketEventProducer cityTicketEventProducer) : base(new CityPostcardsTabConfigurationsProvider())
        {
            _uiFactory = uiFactory;
            _controllerFactory = controllerFactory;
            _citiesRepository = citiesRepository;
            _unockCityEventProducer = unockCityEventProducer;
            _inventoryInfo = inventoryInfo;
            _cityFacadeFactory = cityFacadeFactory;
            _cityPreviewFacade = cityPreviewFacade;
            _parameters = parameters;
            // The elite facade is resolved once here, and every elite check and subscription event
            // in this class goes through this single instance.
            _eliteSubscriptionFacade = subscriptionFacadeFactory(SubscriptionType.Elite);
            // The session is captured once here and then passed to every city facade that the
            // factory creates.
            _gameSession = gameSessionProvider.GameSession;
            _screenTracker = screenTracker;
            _collectionPassInventoryWidgetPresenter = collectionPassInventoryWidgetPresenter;
            _gradualUnlockFacade = gradualUnlockFacade;
            _gameSettings = gameSettings;
            _collectionsEventProducer = collectionsEventProducer;
            _staticDataRepository = staticDataRepository;
            _cityTicketEventProducer = cityTicketEventProducer;
        }

        #endregion
        #region MultiTabControllerBase

        protected override void OnInitialize()
        {
            _view = _uiFactory.Create<ICityPostcardsTabView>(true).WithMode(_inventoryInfo.Mode);
            // The screen name is built from the inventory mode, so a mode of Friend gives the name
            // "Friend Collections".
            _screenTracker.AddScreen(_view, $"{_inventoryInfo.Mode} Collections");

            // A CityId that the repository does not contain falls back to the Bingo tab instead of
            // failing.
            var cityCategory = _citiesRepository.Contains(_parameters.CityId)
                    ? _citiesRepository.Get(_parameters.CityId).Category
                    : CityCategory.Bingo;
            
            ActivateInitialTab(cityCategory);

            // These handlers are attached in OnInitialize rather than OnStart, so cached view
            // models keep updating while the controller is stopped. They are detached only in
            // OnDisposeInternal.
            _collectionsEventProducer.Added += OnCollectionItemAdded;
            _cityTicketEventProducer.Added += OnCityTicketAdded;
        }

        protected override void OnStart()
        {
            // The collection-pass widget is not started on the Slots tab; OnStop checks whether it
            // was started so that Stop pairs only with a started presenter.
            if (ActiveTab != CityCategory.Slots)
            {
                _collectionPassInventoryWidgetPresenter.StartAsync(_view.CollectionPassPlaceholder, ViewContext, StopToken);
                _isCollectionPassWidgetStarted = true;
            }
            
            // Each handler attached here has a matching removal in OnStop, so a later start does
            // not attach a second copy.
            _view.BingoCategoryClicked += OnBingoCategoryClicked;
            _view.SpecialCategoryClicked += OnSpecialCategoryClicked;
            _view.SlotsCategoryClicked += OnSlotsCategoryClicked;
            _view.SeasonalCategoryClicked += OnSeasonalCategoryClicked;
            
            _eliteSubscriptionFacade.SubscriptionActivated += OnEliteSubscriptionActivated;
            _eliteSubscriptionFacade.SubscriptionDeactivated += OnEliteSubscriptionDeactivated;
            
            _unockCityEventProducer.CityUnlocked += OnCityUnlocked;
            
            // The view is added to the canvas only after all handlers are wired, and OnStop
            // removes it first, before detaching them.
            Canvas.AddChild(_view);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_view);
            
            _unockCityEventProducer.CityUnlocked -= OnCityUnlocked;
            
            _eliteSubscriptionFacade.SubscriptionActivated -= OnEliteSubscriptionActivated;
            _eliteSubscriptionFacade.SubscriptionDeactivated -= OnEliteSubscriptionDeactivated;
            
            _view.BingoCategoryClicked -= OnBingoCategoryClicked;
            _view.SpecialCategoryClicked -= OnSpecialCategoryClicked;
            _view.SlotsCategoryClicked -= OnSlotsCategoryClicked;
            _view.SeasonalCategoryClicked -= OnSeasonalCategoryClicked;
            if (_isCollectionPassWidgetStarted)
            {
                _collectionPassInventoryWidgetPresenter.Stop();
                _isCollectionPassWidgetStarted = false;
            }
        }

        protected override bool HandleEvent(IEvent e)
        {
            // A page that holds only slot cities hides the collection-pass widget, and any other
            // page shows it. The event is still passed to the base class, whose return value
            // decides whether it was handled.
            if (e is CityPostcardsPageChangedEvent changedEvent)
            {
                if (changedEvent.IsOnlySlotCitiesOnPage)
                {
                    _collectionPassInventoryWidgetPresenter.HideWidget();
                }
                else
                {
                    _collectionPassInventoryWidgetPresenter.ShowWidget();
                }
            }

            return base.HandleEvent(e);
        }

        protected override void OnDisposeInternal()
        {
            _collectionsEventProducer.Added -= OnCollectionItemAdded;
            _cityTicketEventProducer.Added -= OnCityTicketAdded;
            _view.Dispose();
        }

        protected override void OnTabActivated(CityCategory tabKey)
        {
            // Passes the newly active category to the view whenever the base class activates a
            // tab.
            _view.CityCategory = tabKey;
        }

        protected override IControllerBuilder GetControllerBuilder(CityCategory tabKey, bool isInitial)
        {
            // The child controller receives the cached view-model array for this tab, which is
            // built at this point if it was not built before, and it is placed into the view's
            // postcards placeholder.
            var parameters = GetParameters(tabKey, isInitial);
            return _controllerFactory
                .CreateEx<CityPostcardsController, CityPostcardsController.Parameters>(parameters)
                .WithCanvas(_view.PostcardsPlaceholder);
        }

        #endregion

        #region Private Event Handlings

        /// <summary>
        /// Only elite cities in an early-access state are changed, and both early-access states
        /// become Elite. LevelLocked and LevelOpened entries stay as they are, and arrays for
        /// inactive tabs are not visited.
        /// </summary>
        void OnEliteSubscriptionActivated()
        {
            foreach (var viewModel in GetViewModelsForCategory(ActiveTab))
            {
                if (viewModel.IsElite)
                {
                    switch (viewModel.Availability)
                    {
                        case CityAvailabilityType.EarlyAccessLocked:
                        case CityAvailabilityType.EarlyAccessUnlocked:
                            viewModel.Availability = CityAvailabilityType.Elite;
                            break;
                    }
                }
            }
        }

        void OnEliteSubscriptionDeactivated()
        {
            foreach (var viewModel in GetViewModelsForCategory(ActiveTab))
            {
                // Only entries currently marked Elite are reverted. IsEarlyAccess holds the value
                // read when the view model was built, so a city with IsEarlyAccess true goes back
                // to EarlyAccessUnlocked, and one with false goes back to EarlyAccessLocked.
                if (viewModel.IsElite && viewModel.Availability == CityAvailabilityType.Elite)
                {
                    viewModel.Availability = viewModel.IsEarlyAccess
                            ? CityAvailabilityType.EarlyAccessUnlocked
                            : CityAvailabilityType.EarlyAccessLocked;
                }
            }
        }

        void OnCollectionItemAdded(CollectionItem collectionItem)
        {
            // The item id is mapped to a city through static data. Items with no mapping, or whose
            // city is not on the active tab, are ignored. Otherwise the stars progress is
            // recomputed from a new city facade.
            if (_staticDataRepository.CollectionItemsToCitiesMapping.TryGetValue(collectionItem.Id, out var cityId) &&
                TryGetViewModelFromActiveTab(cityId, out var viewModel))
            {
                viewModel.StarsProgress = GetStarsProgress(_cityFacadeFactory(cityId, _gameSession));
            }
        }

        void OnCityTicketAdded(int cityId)
        {
            if (TryGetViewModelFromActiveTab(cityId, out var viewModel))
            {
                // The whole availability is recomputed through GetAvailability, so the level lock
                // and the elite state are evaluated again, not just the ticket.
                viewModel.Availability = GetAvailability(_cityFacadeFactory(cityId, _gameSession));
            }
        }

        /// <summary>
        /// Only the reported city on the active tab becomes unlocked, if it is a locked elite
        /// early-access city.
        /// </summary>
        void OnCityUnlocked(int id)
        {
            if (TryGetViewModelFromActiveTab(id, out var viewModel) &&
                viewModel.IsElite && viewModel.Availability == CityAvailabilityType.EarlyAccessLocked)
            {
                viewModel.Availability = CityAvailabilityType.EarlyAccessUnlocked;
            }
        }

        /// <summary>
        /// Each click sets the widget's visibility before switching tabs. Only Slots hides it,
        /// which matches OnStart skipping the widget on that tab. Because the method is async void,
        /// an exception from ActivateTabAsync cannot be observed by whoever raised the click event.
        /// </summary>
        async void OnBingoCategoryClicked()
        {
            _collectionPassInventoryWidgetPresenter.ShowWidget();
            await ActivateTabAsync(CityCategory.Bingo);
        }

        async void OnSpecialCategoryClicked()
        {
            _collectionPassInventoryWidgetPresenter.ShowWidget();
            await ActivateTabAsync(CityCategory.Special);
        }

        async void OnSlotsCategoryClicked()
        {
            _collectionPassInventoryWidgetPresenter.HideWidget();
            await ActivateTabAsync(CityCategory.Slots);
        }

        async void OnSeasonalCategoryClicked()
        {
            _collectionPassInventoryWidgetPresenter.ShowWidget();
            await ActivateTabAsync(CityCategory.Seasonal);
        }

        #endregion

        #region Private Implementation

        CityPostcardViewModel[] CreateBingoViewModels()
        {
            return CreateViewModels(CityCategory.Bingo);
        }

        CityPostcardViewModel[] CreateSpecialViewModels()
        {
            return CreateViewModels(CityCategory.Special);
        }

        CityPostcardViewModel[] CreateSlotsViewModels()
        {
            // Slots is the only category built without moving bingo cities to the front.
            return CreateViewModels(CityCategory.Slots, showBingoCitiesFirst: false);
        }

        CityPostcardViewModel[] CreateSeasonalViewModels()
        {
            return CreateViewModels(CityCategory.Seasonal);
        }

        /// <summary>
        /// Builds one category's list in four steps: filter the cities through CanShowCity, drop
        /// cities with empty collections, sort, then optionally move bingo cities ahead of the
        /// rest. For example, a sorted list of [SlotA, Bingo1, SeasonalA, Bingo2] becomes [Bingo1,
        /// Bingo2, SlotA, SeasonalA], because Where keeps the sorted order inside each group.
        /// </summary>
        CityPostcardViewModel[] CreateViewModels(CityCategory category, bool showBingoCitiesFirst = true)
        {
            var viewModels = new List<CityPostcardViewModel>();

            var cities = _citiesRepository.List().Where(c => CanShowCity(c, category));
            foreach (var city in cities)
            {
                // A separate facade is created for each city, and the whole view model is filled
                // from that facade.
                var cityFacade = _cityFacadeFactory(city.Id, _gameSession);
                var collection = cityFacade.Collection;
                // A city that passes every filter but has a TotalCount of zero gets no postcard.
                if (collection.TotalCount > 0) 
                {
                    viewModels.Add(new CityPostcardViewModel
                    {
                        Id = city.Id,
                        Name = city.Name,
                        LevelRequired = city.UnlockLevel,
                        Rank = city.Rank,
                        CityOrder = city.CityOrder,
                        Availability = GetAvailability(cityFacade),
                        IsTierIconAvailable = cityFacade.TiersInfo.HasMultipleCollections,
                        CollectionType = cityFacade.City.CollectionType,
                        CityType = city.Type,
                        Collection = collection,
                        IsElite = cityFacade.City.IsElite,
                        IsEarlyAccess = cityFacade.IsEarlyAccessPurchased(),
                        ResourcePath = cityFacade.SmallPostcardAssetPath,
                        StarsProgress = GetStarsProgress(cityFacade),
                        Tier = cityFacade.TiersInfo.GetCurrentTier()
                    });
                }
            }

            // Sort is called without a comparer, so the order comes from the default comparison of
            // CityPostcardViewModel itself.
            viewModels.Sort();

            if (showBingoCitiesFirst)
            {
                var bingoViewModels = viewModels.Where(model => model.CityType == CityType.Bingo).ToList();
                var notBingoViewModels = viewModels.Where(model => model.CityType != CityType.Bingo).ToList();
                bingoViewModels.AddRange(notBingoViewModels);

                return bingoViewModels.ToArray();
            }

            return viewModels.ToArray();
        }

        bool CanShowCity(CityModel city, CityCategory category)
        {
            // A city is shown only if all four checks pass: it matches the category, it is
            // available, the preview facade allows launching it, and it passes the gradual-unlock
            // check.
            return city.Category == category &&
                   city.IsAvailable &&
                   _cityPreviewFacade.CanLaunch(city.Id) &&
                   IsCityUnlocked(city, category);
        }

        StarsProgressInfo GetStarsProgress(ICityFacade cityFacade)
        {
            // Returns null when the city does not support stars or when the inventory belongs to a
            // friend, so every consumer of StarsProgress has to accept null.
            return !cityFacade.SupportsStars || _inventoryInfo.Mode == InventoryMode.Friend ? null : cityFacade.GetStarsProgressInfo();
        }

        bool TryGetViewModelFromActiveTab(int cityId, out CityPostcardViewModel viewModel)
        {
            // Reading the active tab's array can build it at this point. If several entries share
            // the same id, the first one wins.
            viewModel = GetViewModelsForCategory(ActiveTab).FirstOrDefault(x => x.Id == cityId);
            return viewModel != null;
        }
        
        private bool IsCityUnlocked(CityModel city, CityCategory category)
        {
            // The daily tournament city always passes, and so does every non-bingo city. Bingo
            // cities are hidden only while the gradual-unlock facade reports the rooms of this
            // category as locked.
            return city.Id == _gameSettings.DailyTournamentCityId
                   || city.Type != CityType.Bingo
                   || !_gradualUnlockFacade.AreRoomsLocked(category);
        }

        /// <summary>
        /// The checks go in order of precedence: a level lock wins over everything else, then an
        /// active elite subscription wins over an early-access purchase. For example, a
        /// level-locked elite city gives LevelLocked even while the subscription is active.
        /// </summary>
        CityAvailabilityType GetAvailability(ICityFacade cityFacade)
        {
            if (cityFacade.Locked)
            {
                return CityAvailabilityType.LevelLocked;
            }

            if (cityFacade.City.IsElite)
            {
                if (_eliteSubscriptionFacade.IsSubscriptionActive)
                {
                    return CityAvailabilityType.Elite;
                }

                if (cityFacade.IsEarlyAccessPurchased())
                {
                    return CityAvailabilityType.EarlyAccessUnlocked;
                }
                
                return CityAvailabilityType.EarlyAccessLocked;
            }
            
            return CityAvailabilityType.LevelOpened;
        }
        
        CityPostcardsController.Parameters GetParameters(CityCategory tabKey, bool isInitial)
        {
            var viewModels = GetViewModelsForCategory(tabKey);
            var parameters = new CityPostcardsController.Parameters { ViewModels = viewModels };
            // The requested CityId is passed only for the first tab, so switching tabs later does
            // not target that city again.
            if (isInitial)
            {
                parameters.CityId = _parameters.CityId;
            }

            return parameters;
        }
        
        CityPostcardViewModel[] GetViewModelsForCategory(CityCategory category)
        {
            switch (category)
            {
                case CityCategory.Bingo:
                    return BingoViewModels;
                case CityCategory.Special:
                    return SpecialViewModels;
                case CityCategory.Slots:
                    return SlotsViewModels;
                case CityCategory.Seasonal:
                    return SeasonalViewModels;
                default:
                    // Any category without a case here throws. A new CityCategory therefore needs
                    // its own case and its own cached array.
                    throw new ArgumentOutOfRangeException(nameof(category), category, null);
            }
        }

        #endregion
    }
}
