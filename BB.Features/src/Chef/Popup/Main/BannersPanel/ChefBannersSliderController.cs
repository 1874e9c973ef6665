/*
 * Builds and runs the banner slider in the chef popup, holding the special dish banner, promo
 * banners from the banners provider, or a coming-soon banner when neither appears. OnInitialize
 * creates the slider and countdown and starts SetupBannersAsync; OnStart awaits that task, then
 * starts the presenter and slider and raises BannersPanelTabReady. OnStop undoes what OnStart
 * attached, and OnDispose releases what OnInitialize created. The countdown tracks the special
 * dish expiration: it is restarted when chef data arrives, and when it stops the special is marked
 * expired. Link actions from banners are turned into dish-open events, popups or page navigation.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.External.TiersTablePopup;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.FeatureBanners;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Main.BannersPanel.SpecialDish;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Infra.Coordinators;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    internal class ChefBannersSliderController : ControllerBase
    {
        private readonly ChefSession                              _session;
        private readonly ChefSettings                             _settings;
        private readonly ChefEventAggregator                      _eventAggregator;
        private readonly IChefBannersProvider                     _bannersProvider;
        private readonly IOpenChefTiersTablePopupCommand          _openChefTiersTablePopupCommand;
        private readonly IChefSpecialDishBannerPresenter          _specialDishBannerPresenter;
        private readonly IBannerViewsFactory                      _bannerViewsFactory;
        private readonly Func<ContainerNode, int, IChefBannersSliderComponent> _sliderComponentFactory;
        private readonly IFeaturedTriggeringSystem                _featuredTriggeringSystem;
        private readonly IChefNavigationService                   _navigationService;
        private readonly IMusicCoordinator                        _musicCoordinator;
        private readonly IChefAnalytics                           _chefAnalytics;

        /// <summary>
        /// Left null when the view factory does not complete; SetupBannersAsync then shows the
        /// coming-soon banner unless promo banners were added.
        /// </summary>
        private IChefSpecialDishBannerView              _specialDishBannerView;
        /// <summary>
        /// Set only when neither a special dish banner nor any promo banner was added, so OnStart
        /// and OnStop check it for null.
        /// </summary>
        private ISpecialDishComingSoonBannerView        _specialDishComingSoonBannerView;
        private IChefBannersSliderComponent             _sliderComponent;
        private Countdown                               _countdown;
        /// <summary>
        /// Started in OnInitialize and awaited in OnStart, so view loading runs between the two
        /// lifecycle calls.
        /// </summary>
        private Task                                    _setupBannersTask;

        public ChefBannersSliderController(
            ChefSession                              session,
            ChefSettings                             settings,
            ChefEventAggregator                      eventAggregator,
            IChefBannersProvider                     bannersProvider,
            IOpenChefTiersTablePopupCommand          openChefTiersTablePopupCommand,
            IChefSpecialDishBannerPresenter          specialDishBannerPresenter,
            IBannerViewsFactory                      bannerViewsFactory,
            Func<ContainerNode, int,
                IChefBannersSliderComponent>         sliderComponentFactory,
            IFeaturedTriggeringSystem                featuredTriggeringSystem,
            IChefNavigationService                   navigationService,
            IMusicCoordinator                        musicCoordinator,
            IChefAnalytics                           chefAnalytics
        )
        {
            _session                        = session;
            _settings                       = settings;
            _eventAggregator                = eventAggregator;
            _bannersProvider                = bannersProvider;
            _openChefTiersTablePopupCommand = openChefTiersTablePopupCommand;
            _specialDishBannerPresenter     = specialDishBannerPresenter;
            _bannerViewsFactory             = bannerViewsFactory;
            _sliderComponentFactory         = sliderComponentFactory;
            _featuredTriggeringSystem       = featuredTriggeringSystem;
            _navigationService              = navigationService;
            _musicCoordinator               = musicCoordinator;
            _chefAnalytics                  = chefAnalytics;
        }

        #region Controller events

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // The slider is built on this controller's Canvas and uses the session config's
            // interval, in milliseconds, to rotate slides.
            _sliderComponent = _sliderComponentFactory(Canvas, _session.Config.BannerIntervalMs);
            // Subscribed here rather than in OnStart so countdown and special updates continue
            // while stopped; OnDispose removes it.
            _eventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);

            _countdown = new Countdown(
                _sliderComponent.FramePulse,
                1000f,
                1000f
            );
            // Every stop of the countdown runs OnCountdownStopped, which marks the special dish as
            // expired.
            _countdown.Stopped += OnCountdownStopped;

            _setupBannersTask = SetupBannersAsync();
        }

        /// <summary>
        /// Async void so the lifecycle call returns at the await and the rest runs once banner
        /// setup finishes.
        /// </summary>
        protected override async void OnStart()
        {
            // Subscribed before the await so banner link actions are handled even while views are
            // still loading.
            _eventAggregator.ChefActionHandled.Subscribe(OnBannerActionHandled);
            // Captured before the await so a stop that happens while setup is running is detected
            // afterwards.
            var token = StopToken;

            await _setupBannersTask;

            // If the controller was stopped during setup, the ready event is still raised so a
            // listener waiting on the tab is released, but nothing is started.
            if (token.IsCancellationRequested)
            {
                _eventAggregator.BannersPanelTabReady.Raise();
                return;
            }

            {
                _specialDishBannerPresenter.Start();
                _specialDishBannerPresenter.Clicked += OnSpecialDishBannerClicked;

                // Only the coming-soon banner has its own buttons and start animation to hook up.
                if (_specialDishComingSoonBannerView != null)
                {
                    _specialDishComingSoonBannerView.PlayStartAnimation();
                    _specialDishComingSoonBannerView.PlayVideoButtonClicked += OnPlayVideoButtonClicked;
                    _specialDishComingSoonBannerView.SpecialDishButtonClicked += OnSpecialDishButtonClicked;
                }

                // The slider starts only after every slide from SetupBannersAsync has been added.
                _sliderComponent.Start();
            }
            _eventAggregator.BannersPanelTabReady.Raise();
        }

        protected override void OnStop()
        {
            _eventAggregator.ChefActionHandled.Unsubscribe(OnBannerActionHandled);
            // Cleared rather than unsubscribed because this controller only raises the ready event
            // and never listens to it.
            _eventAggregator.BannersPanelTabReady.Clear();

            _specialDishBannerPresenter.Clicked -= OnSpecialDishBannerClicked;
            _specialDishBannerPresenter.Stop();

            _sliderComponent.Stop();

            // Same null check as OnStart, since the coming-soon view exists only in the no-banner
            // case.
            if (_specialDishComingSoonBannerView != null)
            {
                _specialDishComingSoonBannerView.PlayVideoButtonClicked -= OnPlayVideoButtonClicked;
                _specialDishComingSoonBannerView.SpecialDishButtonClicked -= OnSpecialDishButtonClicked;
            }
        }

        protected override void OnDispose()
        {
            _eventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);

            // The handler is detached before disposal so disposing the countdown cannot run
            // OnCountdownStopped on a controller being torn down.
            _countdown.Stopped -= OnCountdownStopped;
            _countdown.Dispose();

            _sliderComponent.Dispose();
        }

        #endregion

        /// <summary>
        /// Runs on every countdown stop. It marks the special expired in the presenter, drops the
        /// slider's cook state to NotReadyToCook and announces SpecialDishExpired to other
        /// listeners.
        /// </summary>
        private void OnCountdownStopped(TimeSpan a)
        {
            _specialDishBannerPresenter.SetSpecialExpired();
            _sliderComponent.UpdateSpecialCookState(CookStateType.NotReadyToCook);

            _eventAggregator.SpecialDishExpired.Raise();
        }

        private void OnSpecialDishBannerClicked()
        {
            SpecialDishModel special = _session.Restaurant.SpecialDish;
            // Clicks are ignored when there is no special dish, or when it has expired or is
            // locked.
            if (special == null || special.Expired || special.Locked) return;

            DispatchBubblingEvent(new DishClickedEvent(special, ChefDishOpenSource.Special));
        }

        /// <summary>
        /// Adds slides in a fixed order: the special dish, then promo banners, then coming-soon as
        /// a fallback. State is checked after each await because the controller can be disposed
        /// while a view loads. Example: a special exists but its view does not complete, and the
        /// provider returns no banners, so _specialDishBannerView is null, added is false, and
        /// coming-soon is shown.
        /// </summary>
        private async Task SetupBannersAsync()
        {
            // Default cook state, replaced by the special's own state only if its banner view is
            // added.
            _sliderComponent.CookState = CookStateType.NotReadyToCook;

            if (_session.Restaurant.SpecialDish != null)
            {
                await AddSpecialDishBannerAsync(_session.Restaurant.SpecialDish);
                // The countdown starts even if the banner view did not complete, so expiration is
                // still tracked and announced.
                _countdown.Start(_session.Restaurant.SpecialDish.Expiration);
            }

            if (State == ControllerState.Disposed)
            {
                return;
            }

            var added = await AddDynamicBannersAsync();
            if (State == ControllerState.Disposed)
            {
                return;
            }

            if (_specialDishBannerView == null && !added)
            {
                await AddComingSoonAsync();
            }
        }

        private async Task AddSpecialDishBannerAsync(SpecialDishModel specialDishModel)
        {
            // DisposeToken lets the factory abandon creation when the controller is disposed; a
            // result that is not completed adds nothing.
            var viewResult = await _bannerViewsFactory.CreateSpecialDishBannerViewAsync(DisposeToken);

            if (viewResult.IsCompleted)
            {
                // A view that finishes loading after disposal is released at once instead of being
                // added to a slider that is gone.
                if (State == ControllerState.Disposed)
                {
                    viewResult.Result.Dispose();
                    return;
                }
                _specialDishBannerView = viewResult.Result;
                _sliderComponent.AddSlide(_specialDishBannerView);

                // The presenter receives the shared countdown, so it follows the same expiration
                // that OnChefDataUpdated restarts.
                _specialDishBannerPresenter.Setup(_specialDishBannerView, specialDishModel, _countdown);
                _sliderComponent.CookState = specialDishModel.CookState;
            }
        }

        /// <summary>
        /// Returns true only if at least one promo banner was added to the slider.
        /// </summary>
        private async Task<bool> AddDynamicBannersAsync()
        {
            var banners = await _bannersProvider.GetPromoBannersAsync(this, DisposeToken);
            var bannersAdded = false;

            // The closure sets bannersAdded, which is the method's return value.
            Action<IContentView> bannerHandler = banner =>
                    {
                        _sliderComponent.AddSlide(banner);
                        bannersAdded = true;
                    }
                ;

            // If disposal happened while the banners were being fetched, the handler is swapped so
            // each banner is disposed instead of added, and the method returns false.
            if (State == ControllerState.Disposed)
            {
                bannerHandler = banner => banner.DisposeIfNotNull();
            }

            banners.ForEach(bannerHandler);
            return bannersAdded;
        }

        private async Task AddComingSoonAsync()
        {
            var viewResult = await _bannerViewsFactory.CreateComingSoonBannerViewAsync(DisposeToken);

            if (viewResult.IsCompleted)
            {
                // Assigned before the disposal check. A late-loading view is then disposed and not
                // added to the slider.
                _specialDishComingSoonBannerView = viewResult.Result;
                
                if (State == ControllerState.Disposed)
                {
                    _specialDishComingSoonBannerView.Dispose();
                    return;
                }

                _sliderComponent.AddSlide(_specialDishComingSoonBannerView);
            }
        }

        /// <summary>
        /// Async void event handler. The banner's events are blocked and music is registered as
        /// uncontrolled playback only while the triggered feature runs; both scopes end, in reverse
        /// order, after TriggerAsync completes.
        /// </summary>
        private async void OnPlayVideoButtonClicked()
        {
            using (_specialDishComingSoonBannerView.BlockEvents())
            using (_musicCoordinator.RegisterUncontrolledPlayback())
            {
                await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.ChefSpecialDishVideo, this);  
            }
        }

        private void OnSpecialDishButtonClicked()
        {
            // Analytics are sent before the popup request is raised, tagged with the session id.
            _chefAnalytics.SendChefSpecialDishStampCardPopupViewedFromFeatureArea(_session.Id);
            _eventAggregator.SpecialDishStampCardPopupRequested.Raise();
        }

        /// <summary>
        /// Async void because the tiers-table case awaits a popup command. The other cases complete
        /// at once.
        /// </summary>
        private async void OnBannerActionHandled(ChefLinkAction linkAction)
        {
            var link      = linkAction.Link;

            switch (link)
            {
                case ChefLink.OpenDish: {
                    // Unknown dish ids are logged rather than thrown; found dishes still go
                    // through the category unlock check in ProcessOpenDish.
                    if (_session.Restaurant.AllDishes.TryGetValue(linkAction.DishId, out var dish))
                    {
                        ProcessOpenDish(dish);
                    }
                    else
                    {
                        Log.Error($"Can't open dish from banner: \"{linkAction}\"");
                    }
                    break;
                }
                case ChefLink.OpenSpecialDish: {
                    // Unlike OpenDish, this case dispatches the click directly without checking
                    // whether the dish's category is unlocked.
                    if (_session.Restaurant.AllDishes.TryGetValue(linkAction.DishId, out var dish))
                    {
                        DispatchBubblingEvent(new DishClickedEvent(dish, ChefDishOpenSource.Special));
                    }
                    else
                    {
                        Log.Error($"Can't open special dish from banner: \"{linkAction}\"");
                    }
                    break;
                }
                case ChefLink.OpenCategory: {
                    // An unknown category id does nothing. A known one opens that category's
                    // highlighted dish through the same unlock check as OpenDish.
                    if (_session.Restaurant.AllCategories.ContainsKey(linkAction.CategoryId))
                    {
                        var category = _session.Restaurant.AllCategories[linkAction.CategoryId];
                        ProcessOpenDish(category.HighlightedDish);
                    }
                    break;
                }
                case ChefLink.OpenTiersTable: {
                    // The child view context is disposed as soon as the tiers-table command
                    // finishes.
                    using (var childContext = ViewContext.CreateChild())
                    {
                        await _openChefTiersTablePopupCommand.ExecuteAsync(this, _session.Id, childContext);
                    }
                    break;
                }
                case ChefLink.OpenLeaderBoard: {
                    // The leaderboard link is ignored when the setting is off; otherwise the
                    // requested tab is stored on the session before navigating.
                    if (_settings.ChefLeaderBoardEnabled)
                    {
                        _session.CurrentLeaderBoardTab = linkAction.LeaderBoardTab;
                        _navigationService.NavigateToPage(ChefPage.Leaderboard);
                    }
                    break;
                }
                case ChefLink.OpenRules: {
                    break;
                }
                case ChefLink.OpenIngredients: {
                    break;
                }
                case ChefLink.OpenTiersMap: {
                    break;
                }
            }
        }

        /// <summary>
        /// Dishes in a locked category are logged and not opened. Every dish opened this way uses
        /// the Special open source.
        /// </summary>
        private void ProcessOpenDish(DishModel dish)
        {
            if (dish.Category.IsUnlocked)
            {
                DispatchBubblingEvent(new DishClickedEvent(dish, ChefDishOpenSource.Special));
            }
            else
            {
                Log.Error($"Can't open dish \"{dish.Id}\" because of locked category {dish.Category.Id}");
            }
        }

        /// <summary>
        /// Only user and cook data updates affect the banner. If a special exists, the countdown
        /// restarts at its expiration and the presenter is refreshed, but only if the special's
        /// view was added. If no special exists, the countdown is stopped, which runs
        /// OnCountdownStopped.
        /// </summary>
        private void OnChefDataUpdated(ChefDataUpdatedEventMode mode)
        {
            switch (mode)
            {
                case ChefDataUpdatedEventMode.UserChefDataReceived:
                case ChefDataUpdatedEventMode.CookDataReceived:
                    var special = _session.Restaurant.SpecialDish;

                    if (special != null)
                    {
                        _countdown.Start(special.Expiration);

                        if (_specialDishBannerView != null)
                        {
                            _specialDishBannerPresenter.SetupSpecial(special);
                        }
                    }
                    else
                    {
                        _countdown.Stop();
                    }

                    break;
            }
        }

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ChefBannersSliderController));
    }
}
