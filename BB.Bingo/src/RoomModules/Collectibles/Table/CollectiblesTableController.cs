/*
 * Places the collectibles table view in the room layout's "right_screen" node. When the city
 * collection has items, it nests a CollectionsTableController inside the view. OnStart first
 * creates the view, then the items controller, and subscribes to events only if both exist and the
 * controller is still alive. OnStop unsubscribes under the same existence check, then disposes the
 * view and removes the child controller. The expand button toggles the table. With auto-close
 * configured, a GameTimer hides an expanded table after the configured delay. Progress follows the
 * current tier when items are added and the selected tier when the level changes.
 */
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomModules.Collectibles.Common;
using BB.Bingo.RoomModules.Collectibles.Table.Views;
using BB.Bingo.Room.Common.Layout;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.CollectionItems;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Collections;
using BB.Features.User.Inventory.Collections;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Collectibles.Table
{
    internal class CollectiblesTableController : ControllerBase
    {
        private readonly ICollectiblesViewsFactory _collectiblesViewsFactory;
        private readonly ICollectiblesInfoProvider _collectiblesInfoProvider;
        private readonly IBingoSession _bingoSession;
        private readonly ICollectionsEventProducer _collectionsEventProducer;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ICityFacade _cityFacade;
        private readonly ContainerNode _tableViewPlaceholder;
        private readonly GameTimer _autoCloseTableTimer;
        private ICollectiblesTableView _tableView;
        private CollectionsTableController _tableItemsController;
        private bool _tableExpanded;

        public CollectiblesTableController(
            ICollectiblesViewsFactory collectiblesViewsFactory,
            ICollectiblesInfoProvider collectiblesInfoProvider,
            IBingoRoomLayoutView bingoRoomLayoutView, 
            IBingoSession bingoSession,
            Func<int, ICityFacade> cityFacadeFactory,
            ICollectionsEventProducer collectionsEventProducer,
            ICreateControllerCommand createControllerCommand)
        {
            _collectiblesViewsFactory = collectiblesViewsFactory;
            _collectiblesInfoProvider = collectiblesInfoProvider;
            _bingoSession = bingoSession;
            _collectionsEventProducer = collectionsEventProducer;
            _createControllerCommand = createControllerCommand;
            // The facade is created once for the session's city id, so this controller serves that
            // one city for its lifetime.
            _cityFacade = cityFacadeFactory.Invoke(bingoSession.City.Id);
            _tableViewPlaceholder = bingoRoomLayoutView.GetNode<ContainerNode>("right_screen");
            // Config is read here, so the info provider's Config must be set before construction.
            // When auto-close is off, the timer stays null and TableAutoCloseEnabled is false for
            // the controller's lifetime.
            if (_collectiblesInfoProvider.Config.TableAutoCloseEnabled)
            {
                 _autoCloseTableTimer = new GameTimer(_collectiblesInfoProvider.Config.TableAutoCloseDelayMs, bingoRoomLayoutView.Content.GetFramePulse());
                // Stopped right after creation, so the timer runs only after ShowTable starts it.
                _autoCloseTableTimer.Stop();
            }
        }

        public override bool HasFastInitialization => true;

        private bool TableViewCreated => _tableView != null;

        private bool TableItemsControllerCreated => _tableItemsController != null;

        private bool TableAutoCloseEnabled => _autoCloseTableTimer != null;

        protected override void OnInitialize() { }

        /// <summary>
        /// Each await is followed by a liveness check, because the controller may be stopped or
        /// disposed while the view or the items controller is being created.
        /// </summary>
        protected override async void OnStart()
        {
            await AddTableViewAsync();
            // If view creation was cancelled, no handlers are attached.
            if (!TableViewCreated || IsControllerDead) { return; }
            await TryAddTableControllerAsync();
            // With an empty collection, TryAddTableControllerAsync disables the button and creates
            // no items controller. The return here then leaves the view in place with no handlers.
            if (!TableItemsControllerCreated || IsControllerDead) { return; }
            _tableView.ExpandButtonClicked += OnExpandButtonClicked;
            _tableView.LevelChanged += OnLevelChanged;
            _collectionsEventProducer.Added += OnCollectionItemAdded;
            if (TableAutoCloseEnabled)
            {
                _autoCloseTableTimer.Elapsed += OnHideTableTimerElapsed;
                _tableView.TierSwitched += OnTierSwitched;
            }
        }

        protected override void OnStop()
        {
            // Mirrors the check in OnStart, so handlers are detached only when both objects that
            // OnStart needed exist.
            if (TableViewCreated && TableItemsControllerCreated)
            {
                _tableView.ExpandButtonClicked -= OnExpandButtonClicked;
                _tableView.LevelChanged -= OnLevelChanged;
                _collectionsEventProducer.Added -= OnCollectionItemAdded;
                if (TableAutoCloseEnabled)
                {
                    _autoCloseTableTimer.Elapsed -= OnHideTableTimerElapsed;
                    _tableView.TierSwitched -= OnTierSwitched;
                }
            }
            // Removal disposes the view and clears the field, and the child controller is removed
            // afterwards.
            RemoveTableView();
            RemoveTableController();
        }

        protected override void OnDispose()
        {
            // Stops the timer so that it cannot fire after disposal.
            if (TableAutoCloseEnabled) _autoCloseTableTimer.Stop();
        }

        private async Task AddTableViewAsync()
        {
            var asyncResult = await _collectiblesViewsFactory.CreateCollectiblesTableViewAsync(StopToken);
            // On cancellation, or when the controller died during the download, the result goes to
            // DisposeIfCompleted and the view is never attached.
            if (asyncResult.IsCancelled || IsControllerDead)
            {
                asyncResult.DisposeIfCompleted();
                return;
            }
            _tableView = asyncResult.Result;
            _tableViewPlaceholder.AddChild(_tableView);
        }

        private void RemoveTableView()
        {
            if (!TableViewCreated) return;
            _tableViewPlaceholder.RemoveChild(_tableView, ComponentRemoveMode.Dispose);
            _tableView = null;
        }

        private async Task TryAddTableControllerAsync()
        {
            // With an empty collection, the table cannot be expanded because its button is
            // disabled.
            if (_cityFacade.Collection.HasItems())
            {
                await AddTableControllerAsync();
                if (IsControllerDead) { return; }
                // Initial progress is shown for the current tier.
                SetCollectionProgress(_cityFacade.TiersInfo.GetCurrentTier().Number);
            }
            else _tableView.Disable();
        }

        private async Task AddTableControllerAsync()
        {
            // The collection size selects a view placeholder, whose bounding size, together with
            // the page grid from CollectionItemsTableConverter, sizes the items table.
            var collectionSize = _cityFacade.Collection.Size;
            var tableSize = _tableView.GetPlaceholderSize(collectionSize);
            var itemsControllerParameters = CreateItemsControllerParameters(collectionSize, tableSize);
            var parameters = new CollectionsTableController.Parameters()
            {
                CityId = _bingoSession.City.Id,
                GameSession = _bingoSession.Game,
                ParentView = _tableView,
                TableViewParameters = itemsControllerParameters,
                CollectionItemsViewOptions = CollectionItemViewOptions.FrontSide |
                                             CollectionItemViewOptions.HighLight,
                TableSliderParameters = CreateSliderParameters()
            };
            var asyncResult = await _createControllerCommand
                .CreateControllerAsync<CollectionsTableController, CollectionsTableController.Parameters>(parameters, null, ViewContext, Canvas, null, StopToken);
            // A result is kept and registered as a child controller only when it completed while
            // this controller is still alive. Otherwise _tableItemsController stays null and
            // OnStart returns before subscribing.
            if (asyncResult.IsCompleted && IsControllerAlive)
            {
                _tableItemsController = asyncResult.Result;
                AddController(_tableItemsController);
            }
        }

        private void RemoveTableController()
        {
            if (TableItemsControllerCreated) RemoveController(_tableItemsController);
        }

        private void OnExpandButtonClicked()
        {
            // Each button click toggles between showing and hiding the table.
            if (_tableExpanded) HideTable();
            else ShowTable();
        }

        private void ShowTable()
        {
            _tableView.Show();
            _tableExpanded = true;
            // The countdown starts only when the table is shown.
            if (TableAutoCloseEnabled) _autoCloseTableTimer.Start();
        }

        private void HideTable()
        {
            // The timer is stopped before hiding, so a running countdown does not fire for an
            // already hidden table.
            if (TableAutoCloseEnabled) _autoCloseTableTimer.Stop();
            _tableView.Hide();
            _tableExpanded = false;
        }

        private void OnHideTableTimerElapsed()
        {
            // Does nothing if the table was already collapsed when the timer elapsed.
            if(_tableExpanded) HideTable();
        }

        private void OnTierSwitched()
        {
            // A tier switch in the view resets the auto-close timer.
            if (TableAutoCloseEnabled) _autoCloseTableTimer.Reset();
        }

        private void OnLevelChanged(BB.Features.City.Models.CityTier cityTier)
        {
            // The enum's underlying value is used as the tier number passed to GetTier.
            SetCollectionProgress((int)cityTier);
        }

        private void OnCollectionItemAdded(CollectionItem collectionItem)
        {
            // An added item refreshes progress for the current tier, even if the view's slider
            // shows another tier.
            SetCollectionProgress(_cityFacade.TiersInfo.GetCurrentTier().Number);
        }

        private void SetCollectionProgress(int tierNumber)
        {
            var progress = _cityFacade.TiersInfo.GetTier(tierNumber).GetCollectionProgress();
            // For example, 3 collected out of 10 sets the bar and the text "3/10".
            _tableView.SetProgress(progress.TotalCount, progress.CollectedCount);
        }

        private static CollectionItemsTableParameters CreateItemsControllerParameters(CollectionSize size, Size tableSize)
        {
            // The page width and height come from the converter for a table owner, and
            // FromTableSize combines them with the placeholder's pixel size.
            var (pageWidth, pageHeight) = CollectionItemsTableConverter.ToTable(CollectionItemsTableOwner.ForTable, size);
            return CollectionItemsTableParameters.FromTableSize(pageWidth, pageHeight, tableSize.Width, tableSize.Height);
        }

        private static CollectionItemsTableSliderParameters CreateSliderParameters()
        {
            return new CollectionItemsTableSliderParameters
            {
                IsArrowActive = true,
                AreButtonsEnabled = true
            };
        }
    }
}
