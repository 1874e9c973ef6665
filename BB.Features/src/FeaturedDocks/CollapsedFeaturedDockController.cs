/*
 * Runs the collapsed featured dock popup for one city type. It builds and decorates the popup at
 * initialize, listens on the dock event aggregator while started, and shows, cancels or closes the
 * popup on request. Each show request waits for a configuration, pushes its item counts into the
 * popup and the icons manager, then shows the popup through a showing behavior whose show and hide
 * steps call back into ShowIconsAsync and HideIconsAsync. While the popup is up, provider updates
 * are re-fetched and applied when they differ. The _configuration field is shared by all handlers
 * and stays null until the first show request has fetched it.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.City.Models;
using BB.Features.Decoration;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using Core;
using Monosyne;

namespace BB.Features.FeaturedDocks
{
    public class CollapsedFeaturedDockController : ControllerBase
    {
        #region Fields

        /// <summary>
        /// Wraps ShowIconsAsync and HideIconsAsync, so the popup's own show and hide sequences run
        /// this controller's icon steps; those steps read _configuration unguarded and so expect a
        /// show request to have set it.
        /// </summary>
        private readonly CollapsedFeaturedDockShowingBehavior _popupShowingBehavior;
        private readonly IUiFactory _uiFactory;
        private readonly IFeaturedDocksConfigurationProvider _configurationProvider;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IViewDecorator _viewDecorator;
        private readonly CityType _cityType;
        private readonly FeaturedDockEventAggregator _featuredDockEventAggregator;
        /// <summary>
        /// Called once, in OnInitialize, with this controller and the created popup.
        /// </summary>
        private readonly Func<ControllerBase, IFeaturedDocksCollapsedPopup, IFeaturedDockIconsManager> _featuredDockIconsManagerFactory;

        private IFeaturedDocksCollapsedPopup _popup;
        /// <summary>
        /// Null until the first show request finishes fetching; later replaced only by an update
        /// that differs from it.
        /// </summary>
        private FeaturedDockConfiguration _configuration;
        private IFeaturedDockIconsManager _featuredDockIconsManager;

        #endregion

        public CollapsedFeaturedDockController(FeaturedDockControllerParameters parameters,
                                               IUiFactory uiFactory,
                                               IFeaturedDocksConfigurationProvider configurationProvider,
                                               IShowPopupCommand showPopupCommand,
                                               IViewDecorator viewDecorator,
                                               FeaturedDockEventAggregator featuredDockEventAggregator,
                                               Func<ControllerBase, IFeaturedDocksCollapsedPopup, IFeaturedDockIconsManager> featuredDockIconsManagerFactory)
        {
            _uiFactory = uiFactory;
            _configurationProvider = configurationProvider;
            _showPopupCommand = showPopupCommand;
            _viewDecorator = viewDecorator;
            _cityType = parameters.CityType;
            _featuredDockEventAggregator = featuredDockEventAggregator;
            _featuredDockIconsManagerFactory = featuredDockIconsManagerFactory;

            _popupShowingBehavior = new CollapsedFeaturedDockShowingBehavior(ShowIconsAsync, HideIconsAsync);
        }

        #region ControllerBase

        protected override void OnInitialize()
        {
            _popup = _uiFactory.Create<IFeaturedDocksCollapsedPopup>();
            _viewDecorator.Decorate(_popup, DecorationPlace.FeaturedDock);
            // Runs after Create and Decorate so the factory receives the finished popup.
            _featuredDockIconsManager = _featuredDockIconsManagerFactory(this, _popup);
        }

        protected override void OnStart()
        {
            // Each subscription here has a matching Unsubscribe in OnStop.
            _featuredDockEventAggregator.ShowCollapsedFeaturedDockRequested.Subscribe(OnShowCollapsedFeaturedDockRequested);
            _featuredDockEventAggregator.HideCollapsedFeaturedDockRequested.Subscribe(OnHideCollapsedFeaturedDockRequested);
            _featuredDockEventAggregator.SwitchCollapsedToExpandedDockRequested.Subscribe(OnCompleteCollapsedFeaturedDockRequested);
            _featuredDockEventAggregator.FeatureIconUnlocked.Subscribe(OnFeatureIconUnlocked);
        }

        protected override void OnStop()
        {
            _featuredDockEventAggregator.ShowCollapsedFeaturedDockRequested.Unsubscribe(OnShowCollapsedFeaturedDockRequested);
            _featuredDockEventAggregator.HideCollapsedFeaturedDockRequested.Unsubscribe(OnHideCollapsedFeaturedDockRequested);
            _featuredDockEventAggregator.SwitchCollapsedToExpandedDockRequested.Unsubscribe(OnCompleteCollapsedFeaturedDockRequested);
            _featuredDockEventAggregator.FeatureIconUnlocked.Unsubscribe(OnFeatureIconUnlocked);
        }

        protected override void OnDispose()
        {
            _popup.Dispose();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// async void, so the aggregator does not wait for it. The IsControllerDead checks stop the
        /// flow when the controller stopped during the await.
        /// </summary>
        private async void OnShowCollapsedFeaturedDockRequested()
        {
            _configuration = await GetConfigurationAsync();
            if (IsControllerDead)
                return;

            UpdatePopupConfiguration(_configuration);
            if (IsControllerDead)
                return;

            // The update handler is attached only while the popup is being shown and detached as
            // soon as ShowPopupAsync returns.
            _configurationProvider.ConfigurationUpdated += OnConfigurationUpdated;
            var result = await _showPopupCommand.ShowPopupAsync<Unit>(this, _popup, _popupShowingBehavior);
            _configurationProvider.ConfigurationUpdated -= OnConfigurationUpdated;

            // CollapsedFeaturedDockCompleted is raised only when the show result reports
            // completion; other outcomes end silently.
            if (result.IsCompleted)
                _featuredDockEventAggregator.CollapsedFeaturedDockCompleted.Raise();
        }

        private void OnHideCollapsedFeaturedDockRequested()
        {
            // Ends the pending ShowPopupAsync in OnShowCollapsedFeaturedDockRequested.
            _popup.Cancel();
        }
        
        private void OnCompleteCollapsedFeaturedDockRequested()
        {
            // Closes with a Unit result, unlike the Cancel used for a hide request.
            _popup.DoClose(Unit.Nothing);
        }

        private void OnFeatureIconUnlocked(ItemType type)
        {
            // Before the first show there is no configuration, so the unlock is dropped rather
            // than stored.
            _configuration?.TrySetCollapsedTopItemState(type, ItemLockState.Unlocked);
        }
        
        /// <summary>
        /// The new configuration is applied only if the controller is alive, a configuration
        /// already exists and the fetched one is not Equal to it; identical updates leave the popup
        /// untouched.
        /// </summary>
        private async void OnConfigurationUpdated()
        {
            var configuration = await GetConfigurationAsync();
            if (IsControllerAlive && _configuration != null && !_configuration.Equals(configuration))
            {
                _configuration = configuration;
                UpdatePopupConfiguration(configuration);
            }
        }
        
        #endregion

        /// <summary>
        /// Sizes the popup from the configuration: with 3 collapsed items SetItems(3) is called,
        /// and top items show CollapsedTopItems.Length slots or are hidden when disabled.
        /// </summary>
        private void UpdatePopupConfiguration(FeaturedDockConfiguration configuration)
        {
            if (configuration.IsCollapsedTopItemsEnabled)
                _popup.ShowTopItems(configuration.CollapsedTopItems.Length);
            else
                _popup.HideTopItems();

            _popup.SetItems(configuration.CollapsedItems.Length);
            // TryShowDockUnlocking reads _configuration, not the parameter; both callers assign
            // _configuration to this same object first.
            TryShowDockUnlocking();

            _featuredDockIconsManager.UpdateConfiguration(configuration);
        }
        
        /// <summary>
        /// Retries until the provider returns a non-null configuration or the controller dies;
        /// cancellations are swallowed and the loop re-checks IsControllerAlive, so the result is
        /// null only when the controller is no longer alive.
        /// </summary>
        private async Task<FeaturedDockConfiguration> GetConfigurationAsync()
        {
            FeaturedDockConfiguration configuration = null;
            while (IsControllerAlive && configuration == null)
            {
                try
                {
                    configuration = await _configurationProvider.GetAsync(_cityType, StopToken);
                }
                catch (OperationCanceledException)
                {
                }
            }

            return configuration;
        }

        /// <summary>
        /// Plays the unlocking animation only when some collapsed item is Unlocking and the popup
        /// is attached to a parent. Afterwards every collapsed item is marked Unlocked and
        /// CollapsedItemsUnlocked is raised. Callers do not await it.
        /// </summary>
        private async void TryShowDockUnlocking()
        {
            if (!_configuration.HasCollapsedItemsByState(ItemLockState.Unlocking) || !_popup.HasParent())
                return;

            await _popup.ShowDockUnlockingAsync();
            if (IsControllerDead)
                return;
            
            _configuration.SetCollapsedItemsState(ItemLockState.Unlocked);
            _featuredDockEventAggregator.CollapsedItemsUnlocked.Raise();
        }
        
        /// <summary>
        /// With unlocked items the returned task is the dock animation, so the show sequence waits
        /// for it. With only unlocking items the animation starts without being awaited and an
        /// already completed task is returned.
        /// </summary>
        private Task ShowIconsAsync()
        {
            _featuredDockEventAggregator.ShowCollapsedFeaturedDockIconsRequested.Raise();
            
            if (_configuration.HasCollapsedItemsByState(ItemLockState.Unlocked))
                return _popup.ShowDockAsync();

            if (_configuration.HasCollapsedItemsByState(ItemLockState.Unlocking))
                TryShowDockUnlocking();
            
            return Task.CompletedTask;
        }

        private Task HideIconsAsync()
        {
            _featuredDockEventAggregator.HideCollapsedFeaturedDockIconsRequested.Raise();
            // Hides the dock only under the same condition ShowIconsAsync used to show it.
            return _configuration.HasCollapsedItemsByState(ItemLockState.Unlocked) ? _popup.HideDockAsync() : Task.CompletedTask;
        }
    }
}
