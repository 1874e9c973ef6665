/*
 * Builds and shows the passport inventory's grid of city postcards, one table per city tab.
 * Initialization picks the requested city's tab, or the bingo map tab for an unknown city, creates
 * the view and shows that tab through OnCategoryChanged, which is the same path later tab clicks
 * take. Each tab's table is built on first use from the suitable cities that have collection
 * items, then cached. A postcard click bubbles a CityCollectionItemsEvent carrying the city id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Infra;
using BB.Features.Passport.Common;
using BB.Features.Passport.DataProviders;
using BB.Features.Passport.Popups.Inventory.CityPostcards.Models;
using BB.Features.Passport.Popups.Inventory.CityPostcards.Views;
using BB.Features.Passport.Popups.Inventory.Events;
using BB.Features.Resources;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using BB.Utils;
using CityModel = BB.Features.City.Models.CityModel;

namespace BB.Features.Passport.Popups.Inventory.CityPostcards
{
    public class CityPostcardsController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ICitiesRepository _citiesRepository;
        private readonly Func<int, GameSession, ICityFacade> _cityFacadeFactory;
        private readonly ICityTabManager _cityTabManager;
        private readonly IPassportDataProvider _passportDataProvider;
        private readonly ISubscriptionFacade _eliteSubscriptionFacade;
        private readonly Parameters _parameters;
        /// <summary>
        /// Built tables keyed by tab, filled on first use by GetTableModelForCategory and never
        /// rebuilt in this class.
        /// </summary>
        private readonly IDictionary<CityTab, CityPostcardsTableModel> _tableModels;

        private IPassportCityPostcardsView _view;

        public CityPostcardsController(
            IUiFactory uiFactory,
            ICreateResourceCommand createResourceCommand,
            ICitiesRepository citiesRepository,
            Func<int, GameSession, ICityFacade> cityFacadeFactory,
            Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory,
            ICityTabManager cityTabManager,
            IPassportDataProvider passportDataProvider,
            Parameters parameters
        )
        {
            _uiFactory = uiFactory;
            _createResourceCommand = createResourceCommand;
            _citiesRepository = citiesRepository;
            _cityFacadeFactory = cityFacadeFactory;
            _cityTabManager = cityTabManager;
            _passportDataProvider = passportDataProvider;
            _parameters = parameters;

            _eliteSubscriptionFacade = subscriptionFacadeFactory.Invoke(SubscriptionType.Elite);
            _tableModels = new Dictionary<CityTab, CityPostcardsTableModel>();
        }

        /// <summary>
        /// Moves the click subscription from the table in the view to the new one. Only the shown
        /// table raises clicks, and a cached table shown again is not subscribed twice, which would
        /// dispatch each click twice. Needs _view to exist.
        /// </summary>
        CityPostcardsTableModel CurrentTableModel
        {
            set
            {
                if (_view.TableModel is CityPostcardsTableModel prevTableModel)
                {
                    prevTableModel.CityPostcardClicked -= OnCityPostcardClicked;
                }

                if (value != null)
                {
                    value.CityPostcardClicked += OnCityPostcardClicked;
                }

                _view.TableModel = value;
            }
        }

        protected override void OnInitialize()
        {
            CityTab tab;
            // An id missing from the repository falls back to the bingo map tab. Since no postcard
            // then carries that id, GetPageNo opens the first page.
            if (_citiesRepository.Contains(_parameters.CityId))
            {
                CityModel city = _citiesRepository.Get(_parameters.CityId);
                tab = _cityTabManager.GetCityTabFrom(city);
            }
            else
            {
                tab = CityTab.BingoMap;
            }
            // The view must exist before OnCategoryChanged, because the CurrentTableModel setter
            // reads and writes _view.TableModel.
            _view = _uiFactory.Create<IPassportCityPostcardsView>(true);
            OnCategoryChanged(tab);
        }

        protected override void OnStart()
        {
            _view.TabClicked += OnCategoryChanged;
            Canvas.AddChild(_view);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_view);
            _view.TabClicked -= OnCategoryChanged;
        }

        protected override void OnDispose()
        {
            _view.Dispose();
        }

        private void OnCityPostcardClicked(ViewModelBase viewModelBase)
        {
            // Bubbles to parent controllers; the Id read here is the city id set in
            // CreateViewModels.
            DispatchBubblingEvent(new CityCollectionItemsEvent
            {
                CityId = viewModelBase.Id
            });
        }

        private void OnCategoryChanged(CityTab tab)
        {
            CityPostcardsTableModel tableModel = GetTableModelForCategory(tab);
            // Recomputed on every tab switch, so the grid opens on the requested city's page when
            // this tab lists it, else on page 0.
            var pageNo = tableModel.GetPageNo(_parameters.CityId);
            _view.CityTab = tab;
            CurrentTableModel = tableModel;
            _view.GoToPage(pageNo);
        }

        private CityPostcardsTableModel GetTableModelForCategory(CityTab tab)
        {
            if (!_tableModels.TryGetValue(tab, out CityPostcardsTableModel tableModel))
            {
                tableModel = CreateTableModel(tab);
                _tableModels.Add(tab, tableModel);
            }

            return tableModel;
        }

        private CityPostcardsTableModel CreateTableModel(CityTab tab)
        {
            CityPostcardViewModel[] cityPostcardViewModels = CreateViewModels(tab);
            // Six postcards per page over two rows; the column count is derived from the item
            // count for two rows.
            return new CityPostcardsTableModel(
                6,
                2,
                TableParameters.CalculateColumnsCeiling(cityPostcardViewModels.Length, 2),
                cityPostcardViewModels);
        }


        private CityPostcardViewModel[] CreateViewModels(CityTab tab)
        {
            List<CityPostcardViewModel> cityPostcardViewModels = new List<CityPostcardViewModel>();

            foreach (CityModel city in _citiesRepository.List())
            {
                // Skips cities the tab manager rejects for this tab and, below, cities whose
                // collection has no items.
                if (!_cityTabManager.CheckIfSuitable(city, tab))
                    continue;

                // A fresh facade per city, bound to the passport's current game session, supplies
                // lock, elite, early access and tier state.
                ICityFacade cityFacade = _cityFacadeFactory.Invoke(city.Id, _passportDataProvider.GameSession);

                if (cityFacade.Collection.TotalCount <= 0)
                    continue;

                CityPostcardViewModel postcardViewModel = new CityPostcardViewModel(this, _createResourceCommand, city, cityFacade)
                {
                    Id = city.Id,
                    Name = city.Name,
                    Availability = GetAvailability(cityFacade)
                };
                cityPostcardViewModels.Add(postcardViewModel);
            }
            // Sort with no comparer uses the view model's own ordering, which fixes postcard
            // positions and so the page numbers GetPageNo returns.
            cityPostcardViewModels.Sort();
            return cityPostcardViewModels.ToArray();
        }

        private CityAvailabilityType GetAvailability(ICityFacade cityFacade)
        {
            // Checks run in priority order: a locked city is Locked even if it is elite or fully
            // completed. An elite city is EliteOpened only when the elite subscription is active
            // and early access was bought, else EliteLocked. Any other city is Complited when all
            // tiers are done, else Opened.
            if (cityFacade.Locked)
            {
                return CityAvailabilityType.Locked;
            }

            if (cityFacade.City.IsElite)
            {
                return _eliteSubscriptionFacade.IsSubscriptionActive &&
                       cityFacade.IsEarlyAccessPurchased()
                    ? CityAvailabilityType.EliteOpened
                    : CityAvailabilityType.EliteLocked;
            }

            return cityFacade.TiersInfo.AllTiersCompleted
                ? CityAvailabilityType.Complited
                : CityAvailabilityType.Opened;
        }

        public class Parameters
        {
            /// <summary>
            /// City to preselect; it decides the initial tab and the page shown on every tab.
            /// </summary>
            public int CityId;
        }
    }
}
