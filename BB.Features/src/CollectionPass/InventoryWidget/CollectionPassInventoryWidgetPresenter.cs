/*
 * Shows a collection-pass widget in the main inventory mode and keeps it in step with the pass
 * manager. StartAsync stores the placeholder, view context and token that every later handler
 * uses. It creates the widget only when at least one pass exists, and shows the counter only when
 * some pass is active. It then subscribes to PassCountChanged and loads the tooltip config. Count
 * changes can remove the widget, create it later, or update or hide its counter, and
 * WidgetStateChanged fires when the widget appears or disappears that way. Stop unsubscribes and
 * disposes the widget.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.CollectionPass.Common;
using BB.Features.CollectionPass.Common.Models;
using BB.Features.CollectionPass.InventoryWidget.Views;
using BB.Features.CollectionPass.TutorialPopup;
using BB.Features.Inventory;
using BB.Features.ResourceConfig;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.CollectionPass.InventoryWidget
{
    public class CollectionPassInventoryWidgetPresenter : ICollectionPassInventoryWidgetPresenter
    {
        private readonly ICollectionPassViewFactory _collectionPassViewFactory;
        private readonly ICollectionPassManager _collectionPassManager;
        private readonly InventoryInfo _inventoryInfo;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly ICollectionPassPathResolver _collectionPassPathResolver;
        private readonly ICollectionPassTutorialPopupCommand _tutorialPopupCommand;

        /// <summary>
        /// The view is null whenever no widget is attached, and IsWidgetActive is derived from it,
        /// so every guard in this class rests on this field being reset in RemoveWidget.
        /// </summary>
        private ICollectionPassInventoryWidgetView _widgetView;
        private ContainerNode _widgetPlaceholder;
        /// <summary>
        /// The token from StartAsync is kept because the event handlers have no token of their own;
        /// view creation, tooltip building and the tutorial popup all use it.
        /// </summary>
        private CancellationToken _stopToken;
        /// <summary>
        /// Stays null until the final await in StartAsync completes, which is why OnTooltipShown
        /// falls back to the default config.
        /// </summary>
        private CollectionPassWidgetConfig _config;
        private IViewContext _viewContext;

        public CollectionPassInventoryWidgetPresenter(ICollectionPassViewFactory collectionPassViewFactory, ICollectionPassManager collectionPassManager, InventoryInfo inventoryInfo, IResourceConfigLoader resourceConfigLoader, ICollectionPassPathResolver collectionPassPathResolver, ICollectionPassTutorialPopupCommand tutorialPopupCommand)
        {
            _collectionPassViewFactory = collectionPassViewFactory;
            _collectionPassManager = collectionPassManager;
            _inventoryInfo = inventoryInfo;
            _resourceConfigLoader = resourceConfigLoader;
            _collectionPassPathResolver = collectionPassPathResolver;
            _tutorialPopupCommand = tutorialPopupCommand;
        }

        /// <summary>
        /// The empty delegate lets Invoke be called with no null check, even when nothing is
        /// subscribed.
        /// </summary>
        public event Action WidgetStateChanged = delegate (){};

        public bool IsWidgetActive => _widgetView != null;

        public async Task StartAsync(ContainerNode widgetPh, IViewContext viewContext, CancellationToken cancellationToken)
        {
            // Stop tests the same mode, so subscribing and unsubscribing stay paired: in any other
            // mode neither happens.
            if (_inventoryInfo.Mode is not InventoryMode.Main)
            {
                return;
            }

            // These fields are set before the first await because CreateWidgetAsync and the
            // handlers read them.
            _stopToken = cancellationToken;
            _widgetPlaceholder = widgetPh;
            _viewContext = viewContext;

            if (_collectionPassManager.GetAllPassesCount() > 0)
            {
                await CreateWidgetAsync();

                // Returning here skips both the PassCountChanged subscription and the config load,
                // so a cancelled or aborted start leaves the presenter unsubscribed.
                if (_stopToken.IsCancellationRequested || IsWidgetActive is false)
                {
                    return;
                }

                // Example: 3 passes in total with 0 active gives a widget with no counter; 3 total
                // with 2 active shows the counter with 2.
                if (_collectionPassManager.GetActivePassesCount() > 0)
                {
                    SetupWidgetCounter(_collectionPassManager.GetActivePassesCount());
                }
            }

            // This runs even when there are no passes yet, so a later count change can still
            // create the widget through UpdateWidgetAsync.
            _collectionPassManager.PassCountChanged += OnPassCountChanged;
            // Loaded last; if the tooltip opens before this completes, it uses the default config.
            _config = await _resourceConfigLoader.GetConfigOrDefaultAsync(_collectionPassPathResolver.ResolveInventoryWidgetConfigPath(), CollectionPassWidgetConfig.Default, cancellationToken);
        }

        public void Stop()
        {
            if (_inventoryInfo.Mode is not InventoryMode.Main)
            {
                return;
            }

            _collectionPassManager.PassCountChanged -= OnPassCountChanged;
            RemoveWidget();
        }

        public void ShowWidget()
        {
            if (IsWidgetActive)
            {
                _widgetView.Content.Visible = true;
            }
        }

        public void HideWidget()
        {
            if (IsWidgetActive)
            {
                _widgetView.Content.Visible = false;
            }
        }

        /// <summary>
        /// There are three cases. Total 0 removes the widget and raises WidgetStateChanged. Active
        /// above 0 creates the widget if needed and sets the counter, so (2, 5) shows 2. Otherwise,
        /// for example (0, 5), only the counter is hidden.
        /// </summary>
        private async void OnPassCountChanged(int activePassCount, int totalPassCount)
        {
            if (totalPassCount == 0)
            {
                RemoveWidget();
                WidgetStateChanged.Invoke();
            }
            else if (activePassCount > 0)
            {
                await UpdateWidgetAsync(activePassCount);
            }
            else
            {
                _widgetView.HideCounter();
            }
        }

        /// <summary>
        /// The child context is disposed only after the awaited popup command finishes, so it
        /// outlives the popup.
        /// </summary>
        private async void OnTutorialButtonClick()
        {
            using (IViewContext childContext = _viewContext.CreateChild())
            {
                await _tutorialPopupCommand.ExecuteAsync(childContext, _stopToken);
            }
        }

        private async void OnTooltipShown()
        {
            // Item views are rebuilt from the current passes every time the tooltip opens; a click
            // while it is open only toggles it closed.
            if (_widgetView.IsTooltipShown is false)
            {
                OperationResult<ICollectionPassInventoryTooltipItemView[]> result = await _collectionPassViewFactory.CreateInventoryTooltipItemViewsAsync(_collectionPassManager.GetAllPasses(), _stopToken);

                if (result.IsCancelled || _stopToken.IsCancellationRequested)
                {
                    // Views created after cancellation are disposed here, because nothing else
                    // holds them.
                    result.DisposeIfCompleted();
                    return;
                }

                _widgetView.SetTooltipViews(result.Result, (_config ?? CollectionPassWidgetConfig.Default).MaxTooltipSize);
            }

            _widgetView.ToggleTooltip();
        }

        private void SetupWidgetCounter(int activePassCount)
        {
            _widgetView.ShowCounter();
            _widgetView.SetPassCount(activePassCount);
        }

        /// <summary>
        /// The IsWidgetActive check after the await stops two overlapping creations, such as
        /// StartAsync and a count change, from both attaching a view; the later result is disposed.
        /// </summary>
        private async Task CreateWidgetAsync()
        {
            OperationResult<ICollectionPassInventoryWidgetView> widgetResult = await _collectionPassViewFactory.CreatePassInventoryWidgetViewAsync(_stopToken);

            if (widgetResult.IsCancelled || _stopToken.IsCancellationRequested || IsWidgetActive)
            {
                widgetResult.DisposeIfCompleted();
                return;
            }

            _widgetView = widgetResult.Result;
            _widgetView.TutorialButtonClick += OnTutorialButtonClick;
            _widgetView.OnClick += OnTooltipShown;
            _widgetPlaceholder.AddChild(_widgetView);
        }

        /// <summary>
        /// WidgetStateChanged is raised only when this call creates the widget; an existing widget
        /// just gets its counter updated.
        /// </summary>
        private async Task UpdateWidgetAsync(int activePassCount)
        {
            if (IsWidgetActive is false)
            {
                await CreateWidgetAsync();

                if (_stopToken.IsCancellationRequested || IsWidgetActive is false)
                {
                    return;
                }

                WidgetStateChanged.Invoke();
            }

            SetupWidgetCounter(activePassCount);
        }

        /// <summary>
        /// Handlers are detached before the view is disposed, and clearing the field makes repeated
        /// calls do nothing.
        /// </summary>
        private void RemoveWidget()
        {
            if (IsWidgetActive)
            {
                _widgetView.TutorialButtonClick -= OnTutorialButtonClick;
                _widgetView.OnClick -= OnTooltipShown;
                _widgetView.RemoveFromParent(Monosyne.Components.ComponentRemoveMode.Dispose);
                _widgetView = null;
            }
        }
    }
}
