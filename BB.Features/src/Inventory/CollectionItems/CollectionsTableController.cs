/*
 * Builds and drives the grid of collection items for one city inside a parent inventory view. The
 * constructor binds a data repository and a city facade to the given session and city id.
 * OnInitialize reads the collection size and current tier, creates a level slider for by-tier
 * collections, builds the item view models and table model, and creates the items view. OnStart
 * attaches these to the parent and subscribes to level changes and item additions, and OnStop and
 * OnDispose undo that. A level change rebuilds the models, a click opens a description or friend
 * gift flow, and an added item updates its visible cell in place.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Communication.StaticData;
using BB.Features.GiftCenter;
using BB.Features.Infra;
using BB.Features.Inventory.CollectionItems.Analytics;
using BB.Features.Inventory.CollectionItems.Description;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Collections;
using BB.Features.User.Inventory.Collections;
using BB.Features.Views.Generic;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Features.Inventory.CollectionItems
{
    public class CollectionsTableController : ControllerBase
    {
        /// <summary>
        /// Caller-supplied settings. GameSession and CityId select the repository and facade, and
        /// ParentView receives the child views. CollectionItemsToHighlight may be null, and then no
        /// highlighting is set up.
        /// </summary>
        public class Parameters
        {
            public int CityId;
            public GameSession GameSession;
            public ICollectionItemsTableView ParentView;
            public CollectionItemsTableParameters TableViewParameters;
            public CollectionItemsTableSliderParameters TableSliderParameters;
            public CollectionItemViewOptions CollectionItemsViewOptions;
            public CollectionItem[] CollectionItemsToHighlight;
            public CollectionItemsChannelJoined CollectionItemsChannelJoined;
            public CityCategory CityCategory;
            public InventoryMode InventoryMode;
            /// <summary>
            /// When false, OnStart does not subscribe to item additions, so cells change only on a
            /// level switch or after a click.
            /// </summary>
            public bool SubscribeOnCollectionItemsChanged = true;
        }

        private readonly IUiFactory _uiFactory;
        private readonly ICollectionsEventProducer _collectionsEventProducer;
        private readonly IOpenCollectionItemDescriptionCommand _openCollectionItemDescriptionCommand;
        private readonly Func<IShowFriendCollectionItemCommand> _showFriendCollectionItemCommandFactory;
        private readonly ICollectionItemsViewFactory _collectionItemsViewFactory;
        private readonly ICollectionItemsTableModelsFactory _collectionTableModelsFactory;
        private readonly ICollectionItemsDataRepository _collectionItemsDataRepository;
        private readonly ViewContextFactory _viewContextFactory;
        private readonly Parameters _parameters;
        private readonly ICityFacade _cityFacade;
        private readonly ICollectionItemsAnalytics _collectionItemsAnalytics;
        
        /// <summary>
        /// Created once in OnInitialize and kept across level changes; only its Model is swapped.
        /// </summary>
        private ICollectionItemsView _collectionItemsView;
        private ICityLevelSliderView _cityLevelSliderView;
        /// <summary>
        /// Replaced on every level change, together with ViewModels.
        /// </summary>
        private CollectionItemsTableModel _tableModel;
        private CollectionItemViewModel[] _viewModels;
        
        /// <summary>
        /// The slider exists only for SmallByTier collections, so this guards every slider call.
        /// </summary>
        private bool WithCityLevelSlider => _cityLevelSliderView != null;

        public CollectionsTableController(
            IUiFactory uiFactory,
            ICollectionItemsViewFactory collectionItemsViewFactory,
            ICollectionItemsTableModelsFactory collectionTableModelsFactory,
            Func<GameSession, ICollectionItemsDataRepository> collectionItemsDataRepositoryFactory,
            ViewContextFactory viewContextFactory,
            Func<int, GameSession, ICityFacade> cityFacadeFactory,
            Parameters parameters,
            ICollectionsEventProducer collectionsEventProducer,
            IOpenCollectionItemDescriptionCommand openCollectionItemDescriptionCommand,
            Func<IShowFriendCollectionItemCommand> showFriendCollectionItemCommandFactory,
            ICollectionItemsAnalytics collectionItemsAnalytics)
        {
            _uiFactory = uiFactory;
            _collectionItemsViewFactory = collectionItemsViewFactory;
            _collectionTableModelsFactory = collectionTableModelsFactory;
            // The repository and facade are fixed to one session and city at construction, so a
            // controller serves only that city.
            _collectionItemsDataRepository = collectionItemsDataRepositoryFactory(parameters.GameSession);

            _viewContextFactory = viewContextFactory;
            _cityFacade = cityFacadeFactory(parameters.CityId, parameters.GameSession);
            _parameters = parameters;
            _collectionsEventProducer = collectionsEventProducer;
            _openCollectionItemDescriptionCommand = openCollectionItemDescriptionCommand;
            _showFriendCollectionItemCommandFactory = showFriendCollectionItemCommandFactory;
            _collectionItemsAnalytics = collectionItemsAnalytics;
        }

        /// <summary>
        /// Swapping the array moves the Clicked subscription from the old models to the new ones,
        /// so old models stop reaching OnClicked. Assigning null, as OnDispose does, only
        /// unsubscribes.
        /// </summary>
        private CollectionItemViewModel[] ViewModels
        {
            get => _viewModels;
            set
            {
                if (_viewModels != null)
                {
                    foreach (CollectionItemViewModel viewModel in _viewModels)
                        viewModel.Clicked -= OnClicked;
                }

                _viewModels = value;

                if (_viewModels != null)
                {
                    foreach (CollectionItemViewModel viewModel in _viewModels)
                        viewModel.Clicked += OnClicked;
                }
            }
        }
        
        protected override void OnInitialize()
        {
            var collectionSize = _cityFacade.Collection.Size;
            _parameters.ParentView.SetSize(collectionSize);
            var currentTier = _cityFacade.TiersInfo.GetCurrentTier();
            
            // The previous tier is null when no tier numbered one lower exists.
            _parameters.ParentView.SetCityTiersData(currentTier, GetPreviousTier(currentTier));

            // The slider starts with both the user tier and the arrow on the current tier.
            if (collectionSize == CollectionSize.SmallByTier)
            {
                _cityLevelSliderView = _uiFactory.Create<ICityLevelSliderView>()
                    .WithCurrentUserTier((CityTier) currentTier.Number)
                    .WithInitialArrowTier((CityTier)currentTier.Number);
                _cityLevelSliderView.SetArrowState(_parameters.TableSliderParameters.IsArrowActive);
                _cityLevelSliderView.SetButtonsState(_parameters.TableSliderParameters.AreButtonsEnabled);
            }

            // Only the current tier's items are shown, in the collection's sort order, for example
            // items of tier 2 when tier 2 is current.
            ViewModels = _collectionItemsDataRepository.GetCollectionItemModels(_cityFacade.City.Id, _cityFacade.Collection.GetSortedItems(currentTier.Number));

            // Highlighting waits for the parent's ViewReady. The handler is removed in OnDispose.
            if (_parameters.CollectionItemsToHighlight != null)
                _parameters.ParentView.ViewReady += OnParentViewReady;

            _tableModel = _collectionTableModelsFactory.Create(_parameters.TableViewParameters, ViewModels);
            // The view is sized from the table parameters and the item count of the initial tier.
            // It is not recreated when the level changes.
            _collectionItemsView = _collectionItemsViewFactory.Create(_parameters.TableViewParameters.TableWidth, _parameters.TableViewParameters.TableHeight, _parameters.TableViewParameters.ItemWidth, _parameters.TableViewParameters.ItemHeight, ViewModels.Length, _parameters.CollectionItemsViewOptions);
        }

        private void OnParentViewReady()
        {
            // Highlighted items with no model in the shown tier are skipped. For example, if ids A
            // and B are listed but only A's tier is shown, only A is marked.
            foreach (CollectionItem collectionItem in _parameters.CollectionItemsToHighlight)
            {
                CollectionItemViewModel viewModel = ViewModels.FirstOrDefault(x => x.ItemId == collectionItem.Id);
                if (viewModel != null)
                    viewModel.IsJustFirstlyCollected = true;
            }
            // Redraws the table so the new highlight flags appear.
            _tableModel.Invalidate(default);
        }

        protected override void OnStart()
        {
            // The slider is added before the items view and only when it was created.
            if (WithCityLevelSlider)
                _parameters.ParentView.AddSliderView(_cityLevelSliderView);
            _parameters.ParentView.LevelChanged += OnLevelChanged;
            if (_parameters.SubscribeOnCollectionItemsChanged)
                _collectionsEventProducer.Added += OnCollectionItemAdded;
            // The model is assigned before the view is handed to the parent, so the view has data
            // when it is shown.
            _collectionItemsView.Model = _tableModel;
            _parameters.ParentView.AddCollectionItemsView(_collectionItemsView);
        }

        protected override void OnStop()
        {
            _parameters.ParentView.RemoveCollectionItemsView();
            _parameters.ParentView.LevelChanged -= OnLevelChanged;
            // Removing a handler that was never added does nothing on a C# event, so this runs
            // whatever SubscribeOnCollectionItemsChanged was.
            _collectionsEventProducer.Added -= OnCollectionItemAdded;
        }

        protected override void OnDispose()
        {
            // Goes through the setter, so every current model drops its OnClicked handler.
            ViewModels = null;
            _parameters.ParentView.ViewReady -= OnParentViewReady;
            
            if (WithCityLevelSlider)
            {
                // Detaches the slider only if it is still attached before disposing it.
                if (_cityLevelSliderView.HasParent())
                    _cityLevelSliderView.RemoveFromParent();
                _cityLevelSliderView.Dispose();
            }

            _collectionItemsView.Dispose();
        }
        
        private void OnLevelChanged(CityTier cityTier)
        {
            // The enum value is used directly as the tier number for both the tier lookup and the
            // item list.
            ITier tier = _cityFacade.TiersInfo.GetTier((int) cityTier);
            _parameters.ParentView.SetCityTiersData(tier, GetPreviousTier(tier));
            ViewModels = _collectionItemsDataRepository.GetCollectionItemModels(_cityFacade.City.Id, _cityFacade.Collection.GetSortedItems((int) cityTier));
            CollectionItemsTableModel tableMode = _collectionTableModelsFactory.Create(_parameters.TableViewParameters, ViewModels);
            // The old models were already unsubscribed by the ViewModels setter above. The
            // existing view just receives the new table model.
            _collectionItemsView.Model = tableMode;
            _tableModel = tableMode;
        }

        /// <summary>
        /// User mode opens the item description with city id, collection number, item id and
        /// category. Every other mode runs a newly created friend command that is cancelled through
        /// StopToken when the controller stops.
        /// </summary>
        private Task ShowCollectionItemsPopupAsync(IViewContext viewContext, CollectionItemViewModel viewModel)
        {
            return _parameters.InventoryMode switch
            {
                InventoryMode.User => _openCollectionItemDescriptionCommand.ExecuteAsync(this, viewContext, new OpenCollectionItemDescriptionCommand.Parameters(_cityFacade.City.Id, viewModel.CollectionNumber, viewModel.ItemId, _parameters.CityCategory)),
                _ => _showFriendCollectionItemCommandFactory().ExecuteAsync(this, viewContext, viewModel, StopToken)
            };
        }

        /// <summary>
        /// An async void event handler. Anything other than a CollectionItemViewModel is ignored.
        /// The analytics event is sent before the popup, and the table is redrawn after the popup
        /// task completes. The view context is disposed only after the await finishes.
        /// </summary>
        private async void OnClicked(ViewModelBase viewModel)
        {
            if (viewModel is CollectionItemViewModel collectionItemViewModel)
            {
                using IViewContext viewContext = _viewContextFactory(Canvas, nameof(CollectionsTableController));
                _collectionItemsAnalytics.ReportOpenCollectionItem(_parameters.CityCategory, collectionItemViewModel.ItemId, null, _parameters.CollectionItemsChannelJoined);
                await ShowCollectionItemsPopupAsync(viewContext, collectionItemViewModel);
                _tableModel.Invalidate(default);
            }
        }
        
        private void OnCollectionItemAdded(CollectionItem item)
        {
            // Only visible cells (VisualIndexes) are searched, and m?.Id tolerates GetItem
            // returning null. If the item is not on screen, no cell changes, but the slider update
            // below still runs.
            var viewModel = _collectionItemsView.VisualIndexes.Select(vi => _tableModel.GetItem(vi.Index)).FirstOrDefault(m => m?.Id == item.Id);
            if (viewModel != null)
            {
                ITier tier = _cityFacade.TiersInfo.GetTier(item.CollectionNumber);
                // Amount-based display is turned on when the item's tier, looked up by its
                // CollectionNumber, is in recomplete state.
                viewModel.ShowBasedOnAmount = tier.IsInRecompleteState();
                viewModel.ItemAmount = item.Amount;
                viewModel.IsItemSeenByUser = item.IsSeenByUser;
                viewModel.IsItemCollected = item.IsCollected;
                _tableModel.Invalidate(default);
            }

            if (WithCityLevelSlider)
                UpdateSliderLevel();
        }

        private ITier GetPreviousTier(ITier currentTier)
        {
            IEnumerable<ITier> allTiers = _cityFacade.TiersInfo.GetAllTiers();

            // For example, current tier 3 yields tier 2, and a tier with no number one lower
            // yields null.
            return allTiers.FirstOrDefault(x => x.Number == currentTier.Number - 1);
        }
        
        /// <summary>
        /// Moves the slider one tier above the highest fully collected tier: Bronze goes to Silver
        /// and Silver to Gold. None, Gold or any other value leaves the slider unchanged.
        /// </summary>
        private void UpdateSliderLevel()
        {
            switch (GetLastCollectedCityTier())
            {
                case CityTier.Bronze:
                    _cityLevelSliderView.ChangeCityLevel(CityTier.Silver);
                    _cityLevelSliderView.WithCurrentUserTier(CityTier.Silver);
                    break;
                case CityTier.Silver:
                    _cityLevelSliderView.ChangeCityLevel(CityTier.Gold);
                    _cityLevelSliderView.WithCurrentUserTier(CityTier.Gold);
                    break;
            }
        }

        /// <summary>
        /// Picks the largest collected tier by enum order, or None when no tier is collected.
        /// </summary>
        private CityTier GetLastCollectedCityTier()
        {
            IEnumerable<CityTier> collectedTiers = _cityFacade.Collection.TierCollections
                                                              .Where(kvp => kvp.Value.IsCollected)
                                                              .Select(tc => tc.Key);
            
            CityTier lastCollectedTier = CityTier.None;
            foreach (CityTier tier in collectedTiers)
                lastCollectedTier = tier > lastCollectedTier ? tier : lastCollectedTier;

            return lastCollectedTier;
        }
    }
}
