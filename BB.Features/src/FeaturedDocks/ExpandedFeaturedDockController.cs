/*
 * Runs the expanded featured dock popup for one city type. On start it builds decoration child
 * controllers, subscribes to dock events, subscription activation and popup clicks and tab
 * changes, then fetches the configuration and adds custom-skin and locked-feature tab views. A
 * show request re-fetches the configuration, rebuilds tab views when the tab list changed, picks
 * the active tab, sets the bonus tab lock and shows the popup through a behavior whose steps call
 * ShowDockAsync and HideDockAsync. The _configuration and _isBonusTabUnlocked fields are shared
 * between the event handlers and those steps.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.City.Models;
using BB.Features.Communication.Authentication;
using BB.Features.Decoration;
using BB.Features.FeaturedDocks.Analytics;
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.FeaturedDocks.Events;
using BB.Features.FeaturedDocks.Factories;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using BB.Features.FeaturedSystem;
using BB.Features.Subscriptions;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Features.FeaturedDocks
{
    public class ExpandedFeaturedDockController : ControllerBase
    {
        #region Fields

        private readonly IUiFactory _uiFactory;
        private readonly IFeaturedDocksConfigurationProvider _configurationProvider;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IFeaturedDocksSettings _settings;
        private readonly IViewDecorator _viewDecorator;
        private readonly CityType _cityType;
        private readonly FeaturedDockEventAggregator _featuredDockEventAggregator;
        private readonly IFeaturedDocksViewFactory _featuredDocksViewFactory;
        private readonly IFeatureSystemViewFactory _featureSystemViewFactory;
        private readonly IFeaturedDocksDtoCache _featuredDocksDtoCache;
        private readonly ISubscriptionFacade _subscriptionFacade;
        private readonly IFeaturedDocksAnalytics _featuredDocksAnalytics;
        private readonly IFeaturedSystemSocialLoginHandler _socialLoginHandler;
        private readonly ExpandedFeaturedDockShowingBehavior _popupShowingBehavior;

        /// <summary>
        /// One factory per decoration; each may yield a child controller in AddDecorationsAsync.
        /// </summary>
        private readonly IExpandedFeaturedDockDecorationFactory[] _decorationFactories;

        private IFeaturedDocksPopup _popup;
        private FeaturedDockConfiguration _configuration;
        /// <summary>
        /// Set by the BonusTabUnlocked event; cleared by ShowDockAsync once the unlocked animation
        /// has played.
        /// </summary>
        private bool _isBonusTabUnlocked;

        #endregion

        public ExpandedFeaturedDockController(FeaturedDockControllerParameters parameters,
                                              IUiFactory uiFactory,
                                              IFeaturedDocksConfigurationProvider configurationProvider,
                                              IShowPopupCommand showPopupCommand,
                                              IFeaturedDocksSettings settings,
                                              IViewDecorator viewDecorator,
                                              FeaturedDockEventAggregator featuredDockEventAggregator,
                                              IFeaturedDocksViewFactory featuredDocksViewFactory,
                                              IFeatureSystemViewFactory featureSystemViewFactory,
                                              IFeaturedDocksDtoCache featuredDocksDtoCache,
                                              ISubscriptionFacade subscriptionFacade,
                                              IFeaturedDocksAnalytics featuredDocksAnalytics,
                                              IFeaturedSystemSocialLoginHandler socialLoginHandler,
                                              IExpandedFeaturedDockDecorationFactory[] decorationFactories)
        {
            _uiFactory = uiFactory;
            _configurationProvider = configurationProvider;
            _showPopupCommand = showPopupCommand;
            _settings = settings;
            _viewDecorator = viewDecorator;
            _cityType = parameters.CityType;
            _featuredDockEventAggregator = featuredDockEventAggregator;
            _featuredDocksViewFactory = featuredDocksViewFactory;
            _featureSystemViewFactory = featureSystemViewFactory;
            _featuredDocksDtoCache = featuredDocksDtoCache;
            _subscriptionFacade = subscriptionFacade;
            _featuredDocksAnalytics = featuredDocksAnalytics;
            _socialLoginHandler = socialLoginHandler;
            _decorationFactories = decorationFactories;
            _popupShowingBehavior = new ExpandedFeaturedDockShowingBehavior(ShowDockAsync, HideDockAsync);
        }

        #region ControllerBase

        protected override void OnInitialize()
        {
            _popup = _uiFactory.Create<IFeaturedDocksPopup>();
            _viewDecorator.Decorate(_popup, DecorationPlace.FeaturedDock);
        }
        
        /// <summary>
        /// async void: nothing is subscribed until every decoration factory has finished, so events
        /// raised before that are not handled here.
        /// </summary>
        protected override async void OnStart()
        {
            await AddDecorationsAsync();
            if (IsControllerDead)
                return;

            _featuredDockEventAggregator.ShowExpandedFeaturedDockRequested.Subscribe(OnShowExpandedFeaturedDockRequested);
            _featuredDockEventAggregator.HideExpandedFeaturedDockRequested.Subscribe(OnHideExpandedFeaturedDockRequested);
            // Unlike the other events this one uses SubscribeWithReplay.
            _featuredDockEventAggregator.BonusTabUnlocked.SubscribeWithReplay(OnBonusTabUnlocked);
            _subscriptionFacade.SubscriptionActivated += OnSubscriptionActivated;
            _popup.ItemClicked += OnItemClicked;
            _popup.TabActivated += OnTabActivated;

            _configuration = await GetConfigurationAsync();
            if (IsControllerDead)
                return;
            
            await CreateCustomTabAsync(_configuration);
        }

        protected override void OnStop()
        {
            _featuredDockEventAggregator.ShowExpandedFeaturedDockRequested.Unsubscribe(OnShowExpandedFeaturedDockRequested);
            _featuredDockEventAggregator.HideExpandedFeaturedDockRequested.Unsubscribe(OnHideExpandedFeaturedDockRequested);
            _featuredDockEventAggregator.BonusTabUnlocked.Unsubscribe(OnBonusTabUnlocked);
            _subscriptionFacade.SubscriptionActivated -= OnSubscriptionActivated;
            _popup.ItemClicked -= OnItemClicked;
            _popup.TabActivated -= OnTabActivated;
        }

        protected override void OnDispose()
        {
            _popup.Dispose();
        }

        #endregion

        #region Event handlers

        private void OnBonusTabUnlocked()
        {
            _isBonusTabUnlocked = true;
        }

        private async void OnShowExpandedFeaturedDockRequested()
        {
            var configuration = await GetConfigurationAsync();
            if (IsControllerDead)
                return;

            // _configuration is set in OnStart only after its await; a show request made earlier
            // finds it still null and builds the tab views itself, as SetTabs needs them.
            if (_configuration == null || !_configuration.Tabs.SequenceEqual(configuration.Tabs))
            {
                await CreateCustomTabAsync(configuration);
                if (IsControllerDead)
                    return;
            }
            
            _configuration = configuration;
		
            // The settings override wins only while active and only when its id exists among the
            // tabs; for example OverriddenTabId 4 with tabs 1, 2 and 3 falls back to ActiveTab.
            Tab activeTab;
            if (_settings.IsOverrideActive && _configuration.Tabs.Any(t => t.Id == _settings.OverriddenTabId))
                activeTab = _configuration.Tabs.First(t => t.Id == _settings.OverriddenTabId);
            else
                activeTab = _configuration.ActiveTab;

            _popup.SetTabs(_configuration.Tabs, activeTab);

            // When locked and unlocking bonus items both exist, the second LockBonusTab call runs
            // last, so its seasonal-tab argument is what remains.
            if (_configuration.HasExpandedBonusItemsByState(ItemLockState.Locked))
                _popup.LockBonusTab(false);
            
            if (_configuration.HasExpandedBonusItemsByState(ItemLockState.Unlocking) || _isBonusTabUnlocked)
                _popup.LockBonusTab(activeTab.Id == _settings.SeasonalTabId);

            // The social login handle from Create lives for as long as the popup is shown and is
            // disposed when ShowPopupAsync returns.
            using (_socialLoginHandler.Create(LoginSource.EliteTab))
            {
                await _showPopupCommand.ShowPopupAsync<Unit>(this, _popup, _popupShowingBehavior);
            }
            
            // Raised whatever the show result was.
            _featuredDockEventAggregator.ExpandedFeaturedDockCompleted.Raise();
        }
        
        private void OnHideExpandedFeaturedDockRequested()
        {
            _popup.Cancel();
        }

        private void OnItemClicked(Item item)
        {
            DispatchBubblingEvent(new FeaturedDockItemClickedEvent(item));
        }

        private void OnTabActivated(int id)
        {
            // Coming soon is cleared for every tab and shown again only for the seasonal tab with
            // zero pages.
            _popup.HideComingSoon();
            if (id == _settings.SeasonalTabId && _configuration.SeasonalTab.Pages.Length == 0)
                _popup.ShowComingSoon();

            ReportIfEliteBookmarkClicked(_popup.ActiveTab);
            DispatchDivingEvent(new TabActivatedEvent(id));
        }
        
        private void OnSubscriptionActivated()
        {
            // Works on the first Elite-layout tab in the cached DTO. Setting isLocked to false
            // means a second activation finds it unlocked and does nothing.
            var tabDto = _featuredDocksDtoCache.BingoDockDto.tabs.FirstOrDefault(t => t.layoutType == TabLayoutType.Elite);
            if (tabDto != null && tabDto.isLocked)
            {
                tabDto.isLocked = false;
                _popup.UnlockEliteTab();
            }
        }

        /// <summary>
        /// Elite tabs report a locked or an unlocked click; other tabs report nothing.
        /// </summary>
        private void ReportIfEliteBookmarkClicked(Tab tab)
        {
            if(!tab.IsEliteLayout)
                return;
            
            if (tab.IsLocked)
            {
                _featuredDocksAnalytics.ReportEliteBookmarkLockedClick();
                return;
            }
            
            _featuredDocksAnalytics.ReportEliteBookmarkClick();
        }
        
        #endregion
        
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
        /// Walks the tabs in order; a tab can get both a custom skin view and a locked view. A
        /// cancelled view creation ends the whole loop, leaving later tabs without views.
        /// </summary>
        private async Task CreateCustomTabAsync(FeaturedDockConfiguration configuration)
        {
            foreach (var tab in configuration.Tabs)
            {
                if (tab.IsCustomSkin)
                {
                    var viewResult = await _featuredDocksViewFactory.CreateCustomTabViewAsync(tab.SkinName, StopToken);
                    if (viewResult.IsCancelled)
                        return;
                    
                    var (button, background) = viewResult.Result;

                    // The controller may have died during creation; the popup never received these
                    // views, so they are disposed here.
                    if (IsControllerDead)
                    {
                        button.Dispose();
                        background.Dispose();
                        return;
                    }
                    
                    background.SetDescription(tab.Description);
                    _popup.AddCustomTab(tab.Id, button, background);
                }

                if (tab.IsLocked)
                {
                    var lockedViewResult = await _featureSystemViewFactory.CreateAsync(this, tab.Feature, StopToken);
                    if (lockedViewResult.IsCancelled)
                        return;
                    
                    var lockedView = lockedViewResult.Result;

                    // Same rule for the locked view: dispose it when the controller died during
                    // creation.
                    if (IsControllerDead)
                    {
                        lockedView.Dispose();
                        return;
                    }
                    
                    _popup.AddLockedView(lockedView);
                }
            }
        }

        private async Task AddDecorationsAsync()
        {
            // All factories run concurrently under StopToken. Only completed results become child
            // controllers, and none are added when the controller died while waiting.
            var results = await Task.WhenAll(_decorationFactories.Select(f => f.CreateControllerAsync(_cityType, _popup.Content, StopToken)));
            if (IsControllerDead)
                return;

            results.Where(d => d.IsCompleted).ForEach(d => AddController(d.Result));
        }

        /// <summary>
        /// After the dock animation, a pending bonus unlock plays its animation, marks the bonus
        /// items Unlocked, clears the flag and unsubscribes so a later BonusTabUnlocked no longer
        /// sets it. The shown event then carries the active tab id.
        /// </summary>
        private async Task ShowDockAsync()
        {
            await _popup.ShowDockAsync();
            
            if (IsControllerAlive)
            {
		        if (_configuration.HasExpandedBonusItemsByState(ItemLockState.Unlocking) || _isBonusTabUnlocked)
		        {
		            _popup.ShowBonusTabUnlocked(_popup.ActiveTab.Id == _settings.SeasonalTabId);
                    _configuration.SetBonusTabItemsState(ItemLockState.Unlocked);
                    _isBonusTabUnlocked = false;
                    _featuredDockEventAggregator.BonusTabUnlocked.Unsubscribe(OnBonusTabUnlocked);
                }

                DispatchDivingEvent(new ExpandedFeaturedDockShownEvent(_popup.ActiveTab.Id));
            }
        }

        private Task HideDockAsync()
        {
            // The hiding event goes out before the hide animation starts.
            DispatchDivingEvent(ExpandedFeaturedDockHidingEvent.Default);
            return _popup.HideDockAsync();
        }
    }
}
