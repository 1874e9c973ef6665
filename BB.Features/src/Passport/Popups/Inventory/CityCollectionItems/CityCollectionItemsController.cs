/*
 * Shows one city's collection items as a table in a popup, split into Bronze, Silver and Gold
 * pages when the city has more than one collection tier. The constructor builds a city facade for
 * the given city id from the passport session. OnInitialize then creates the view, picks the tab
 * that matches the city's current collection tier and gives the view a table model. OnStart and
 * OnStop attach and detach the view's click handlers and canvas placement, and OnDispose releases
 * the view. Each tab's table model is built on first use and cached, and all of them slice one
 * lazily built list of item view models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets; using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Infra;
using BB.Features.Models.Collections;
using BB.Features.Passport.DataProviders;
using BB.Features.Passport.Popups.Inventory.CityCollectionItems.Models;
using BB.Features.Passport.Popups.Inventory.CityCollectionItems.Views;
using BB.Features.Passport.Popups.Inventory.CityPostcards;
using BB.Features.Passport.Popups.Inventory.Events;

namespace BB.Features.Passport.Popups.Inventory.CityCollectionItems
{
    public class CityCollectionItemsController : ControllerBase
    {
        public class Parameters
        {
            public int CityId;
        }

        private readonly IUiFactory _uiFactory;
        private readonly ICityFacade _cityFacade;
        /// <summary>
        /// Holds one table model per tab type, filled on first request by GetTableModel and reused
        /// afterwards, so switching tabs back and forth rebuilds nothing.
        /// </summary>
        private readonly IDictionary<CityCollectionItemsType, TableModel<CityCollectionItemViewModel>> _tableModels;
        /// <summary>
        /// The full ordered item list, built once by CreateViewModels on the first CreateTableModel
        /// call and then sliced for each tab.
        /// </summary>
        private IEnumerable<CityCollectionItemViewModel> _viewModels;
        private ICityCollectionItemsView _view;

        public CityCollectionItemsController(IUiFactory uiFactory, Func<int, GameSession, ICityFacade> cityFacadeFactory, IPassportDataProvider passportDataProvider, Parameters parameters)
        {
            _uiFactory = uiFactory;
            _cityFacade = cityFacadeFactory(parameters.CityId, passportDataProvider.GameSession);
            _tableModels = new Dictionary<CityCollectionItemsType, TableModel<CityCollectionItemViewModel>>();
        }

        protected override void OnInitialize()
        {
            var supportsCollectionTiers = _cityFacade.TiersInfo.HasMultipleCollections;
            var cityCollectionItemsType = GetCityCollectionItemsType();

            // Each arrow shows only when its array exists and is non-empty; a null array makes the
            // lifted comparison false.
            _view = _uiFactory.Create<ICityCollectionItemsView>(true)
                .WithCollectionSize(_cityFacade.Collection.Size)
                .WithNavigationVisibility(_cityFacade.City.PreviousCitiesIds?.Length > 0, _cityFacade.City.NextCitiesIds?.Length > 0);

            // Without tiers the active tab type is left unset, and the table gets type Undefined,
            // which holds the whole collection.
            if (supportsCollectionTiers)
            {
                _view.ActiveCollectionItemsType = cityCollectionItemsType;
            }

            _view.TableModel = GetTableModel(cityCollectionItemsType);
        }

        protected override void OnStart()
        {
            // Handlers are attached before the view joins the canvas, and OnStop undoes both steps
            // in reverse order.
            _view.TabClicked += OnTabClicked;
            _view.BackClicked += OnBackClicked;
            Canvas.AddChild(_view);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_view);
            _view.TabClicked -= OnTabClicked;
            _view.BackClicked -= OnBackClicked;
        }

        protected override void OnDispose()
        {
            _view.Dispose();
        }

        private void OnTabClicked(CityCollectionItemsType collectionItemsType)
        {
            _view.ActiveCollectionItemsType = collectionItemsType;
            _view.TableModel = GetTableModel(collectionItemsType);
        }

        private void OnBackClicked()
        {
            DispatchBubblingEvent(new CityPostcardsEvent());
        }

        private TableModel<CityCollectionItemViewModel> GetTableModel(CityCollectionItemsType type)
        {
            if (!_tableModels.TryGetValue(type, out var tableModel))
            {
                tableModel = CreateTableModel(type);
                _tableModels.Add(type, tableModel);
            }

            return tableModel;
        }

        private TableModel<CityCollectionItemViewModel> CreateTableModel(CityCollectionItemsType type)
        {
            // Each tier occupies one page of the layout: Bronze and Undefined start at item 0,
            // Silver starts after one page and Gold after two. With the Small 2x3 layout (6 per
            // page), Silver skips 6 and then takes 6, giving items 7 to 12.
            var layoutSize = LayoutSize.GetLayoutSizeFor(_cityFacade.Collection.Size);
            var skipItemsCount = 0;

            // Every tier tab takes at most six items. Undefined takes everything after a skip of
            // zero, so it holds the full collection.
            int? takeItemsCount = type == CityCollectionItemsType.Undefined ? null : 6;

            switch (type)
            {
                case CityCollectionItemsType.Silver:
                    skipItemsCount = layoutSize.ItemsPerPage;
                    break;
                case CityCollectionItemsType.Gold:
                    skipItemsCount = layoutSize.ItemsPerPage * 2;
                    break;
            }

            _viewModels = _viewModels ?? CreateViewModels();
            var itemViewModelsSource = _viewModels.Skip(skipItemsCount);

            if (takeItemsCount != null)
            {
                itemViewModelsSource = itemViewModelsSource.Take(takeItemsCount.Value);
            }

            // ToArray materializes the slice, so each cached table model holds its own array
            // rather than a deferred query.
            return new TableModel<CityCollectionItemViewModel>(layoutSize.Rows, layoutSize.Columns, itemViewModelsSource.ToArray());
        }

        private CityCollectionItemViewModel[] CreateViewModels()
        {
            var viewModels = new List<CityCollectionItemViewModel>();
            foreach (var item in _cityFacade.Collection.Items)
            {
                viewModels.Add(new CityCollectionItemViewModel
                {
                    Id = item.Id,
                    Name = item.Name,
                    ResourcePath = $"dynamic/features/collections/{item.Id}/collection.object"
                });
            }

            // CollectionNumber is the 1-based position in the whole collection, so an item keeps
            // its overall number on every tab. For example, the first Gold item after a skip of 12
            // is numbered 13.
            for (var index = 0; index < viewModels.Count; index++)
            {
                viewModels[index].CollectionNumber = index + 1;
            }

            return viewModels.ToArray();
        }

        private CityCollectionItemsType GetCityCollectionItemsType()
        {
            if (!_cityFacade.TiersInfo.HasMultipleCollections)
            {
                return CityCollectionItemsType.Undefined;
            }

            // Gold and GoldPlus share the Gold tab, None falls back to Undefined, and any other
            // tier value throws.
            switch (_cityFacade.TiersInfo.GetCityTierInfo().CurrentCollectionTier)
            {
                case CityTier.None:
                    return CityCollectionItemsType.Undefined;
                case CityTier.Bronze:
                    return CityCollectionItemsType.Bronze;
                case CityTier.Silver:
                    return CityCollectionItemsType.Silver;
                case CityTier.Gold:
                case CityTier.GoldPlus:
                    return CityCollectionItemsType.Gold;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
