/*
 * Shows the user's stamps in a paged table with one page per city tab. On start it subscribes to
 * page selection and shows the bingo map page, and each selection swaps the view's data model and
 * refreshes the collected and total counts. The stamp view models for each tab are built from the
 * stamps repository, kept only for cities that suit the tab, sorted by receiving date and cached
 * for the controller's lifetime, so later repository changes are not picked up. The view is
 * created in OnInitialize, which has to run before OnStart.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Passport.Common;
using BB.Features.Passport.Models;
using BB.Features.Passport.Tabs.UserInfo.Stamps.Views;
using Core.Utils;
using Monosyne.MVC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Passport.Tabs.UserInfo.Stamps
{
    public class StampsController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IStampsRepository _stampsRepository;
        private readonly ICitiesRepository _citiesRepository;
        private readonly ICityTabManager _cityTabManager;



        private const CityTab InitialCityTab = CityTab.BingoMap;

        /// <summary>
        /// Page order: the index the view reports selects a tab from this array, so page 0 is the
        /// bingo map; an index outside 0 to 3 throws.
        /// </summary>
        private readonly CityTab[] _tabs = new CityTab[]
        {
            CityTab.BingoMap,
            CityTab.BingoSeasonal,
            CityTab.BingoBonus   ,
            CityTab.Slots,
        };

        /// <summary>
        /// Filled lazily by GetViewModels and never cleared, so each tab's list is built at most
        /// once.
        /// </summary>
        private readonly Dictionary<CityTab, StampViewModel[]> _pagesViewModelCache =
            new Dictionary<CityTab, StampViewModel[]>();

        private IStampsView _view;



        public StampsController(IUiFactory uiFactory,
                                IStampsRepository stampsRepository,
                                ICitiesRepository citiesRepository,
                                ICityTabManager cityTabManager)
        {
            _uiFactory = uiFactory;
            _stampsRepository = stampsRepository;
            _citiesRepository = citiesRepository;
            _cityTabManager = cityTabManager;
        }



        protected override void OnInitialize()
        {
            _view = _uiFactory.Create<IStampsView>();
        }

        protected override void OnStart()
        {
            _view.PageSelected += OnPageSelected;
            _view.DataModel = GetTableViewModel(CityTab.BingoMap);

            FillStampsDescription(CityTab.BingoMap);

            Canvas.AddChild(_view);
        }

        protected override void OnStop()
        {
            // Undoes OnStart, so a later start does not subscribe the handler twice.
            Canvas.RemoveChild(_view);
            _view.PageSelected -= OnPageSelected;
        }

        protected override void OnDispose()
        {
            _view.Dispose();
        }



        private void OnPageSelected(int index)
        {
            _view.DataModel = GetTableViewModel(_tabs[index]);
            FillStampsDescription(_tabs[index]);
        }

        private void FillStampsDescription(CityTab tab)
        {
            var stamps = GetViewModels(tab).Length;
            // The total counts every city suitable for the tab that has collections and is not a
            // tournament city.
            var totalStamps = _citiesRepository.List()
                                               .Count(c => _cityTabManager.CheckIfSuitable(c, tab) &&
                                                           c.HasCollections &&
                                                           !c.Tournament);

            _view.SetStampsDescription(stamps, totalStamps);
        }

        private AbstractTableModel GetTableViewModel(CityTab tab)
        {
            var items = GetViewModels(tab);
            // A tab with no stamps gives a null data model rather than an empty table.
            if (items.Length == 0)
                return null;

            // Three columns per row; the row count comes from TableParameters given the item count
            // and that column count.
            var rowsCount = TableParameters.CalculateColumnsCeiling(items.Length, 3);
            return new StampsTableModel(items, rowsCount, 3);
        }

        private StampViewModel[] GetViewModels(CityTab tab)
        {
            if (_pagesViewModelCache.TryGetValue(tab, out var viewModels))
                return viewModels;

            var viewModelList = new List<StampViewModel>();

            foreach (Stamp stamp in _stampsRepository.List())
            {
                // Stamps whose city lookup returns null are skipped.
                var city = _citiesRepository.Get(stamp.CityId);
                if (city == null)
                    continue;

                if (!_cityTabManager.CheckIfSuitable(city, tab))
                    continue;

                // Each stamp's scene is addressed by its city id, e.g. city 12 gives
                // dynamic/features/stamps/12/scene.object.
                string stampPath = $"dynamic/features/stamps/{stamp.CityId}/scene.object";

                var viewModel = new StampViewModel(stamp.CityId, stampPath, stamp.ReceivingDate);

                viewModelList.Add(viewModel);
            }

            // Sort uses StampViewModel.CompareTo, giving ascending receiving date; List.Sort is
            // not stable, so stamps with equal dates may come in any order.
            viewModelList.Sort();
            viewModels = viewModelList.ToArray();




            _pagesViewModelCache[tab] = viewModels;

            return viewModels;
        }
    }
}
