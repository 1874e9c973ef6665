/*
 * Shows a rotating carousel of featured alert spots inside the hot air balloon controls, with page
 * dots, arrows and a red-dot counter of unseen alerts. OnStart fetches the features for the hot
 * air balloon trigger, builds one AlertSpot per feature in fetch order, then wires event handlers
 * and a GameTimer. Timer ticks and swipes both move _alertIndex, after which SwapAlerts puts that
 * spot's view into the swipe container and RecalculateDots updates dots and arrows. Expiry events
 * remove spots, impression events clear red-dot entries, and OnStop undoes the subscriptions and
 * disposes every spot view.
 */
namespace BB.App.Facelift.UserInterface.HotAirBalloon
{
    using BB.Utils;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Monosyne;
    using Assets;
    using Commands;
    using Controllers;
    using Features;
    using BB.Features.FeaturedSystem;
    using BB.Features.FeaturedSystem.Actions.Handler;
    using BB.Features.FeaturedSystem.AlertSpot;
    using BB.Features.FeaturedSystem.AlertSpot.CustomActionHandlers;
    using BB.Features.FeaturedSystem.Features;
    using BB.Features.FeaturedSystem.Features.Content;
    using BB.Features.FeaturedSystem.Features.Content.Binding;
    using BB.Features.FeaturedSystem.Features.Model;
    using BB.Features.FeaturedSystem.Processing;
    using BB.Features.FeaturedSystem.Triggering;
    using BB.Features.FeaturedSystem.Views;
    using BB.Features.Events;
    using Monosyne.Input;
    using RedDotNotification;
    using Utils;
    using Views;

    public class HotAirBalloonContentController : ControllerBase
    {
        /// <summary>
        /// Spots in fetch order; _alertIndex and the dot and arrow math all index into this list.
        /// </summary>
        private readonly List<AlertSpot> _alertSpots;
        private readonly IFeaturesFetcher _featuresFetcher;
        private readonly IFeatureWorkflowProcessor _featureWorkflowProcessor;
        private readonly IFeaturedViewProvider _viewProvider;
        private readonly IFeaturedSystemViewDecorator _featuredSystemViewDecorator;
        private readonly IAlertSpotManager _alertSpotManager;
        private readonly IFeatureExpirationObserver _featureExpirationObserver;
        private readonly FeaturedSystemEventAggregator _featuredSystemEventAggregator;
        private readonly IFeaturedSystemRepository _featuredSystemRepository;
        private readonly IAlertSpotImpressionRepository _impressionRepository;
        private readonly IAlertSpotLinkActionCustomHandler _alertSpotLinkActionCustomHandler;
        private readonly IHotAirBalloonControlsComponent _hotAirBalloonControlsComponent;
        private readonly IHotAirBalloonRedDotNotification _redDotNotification;
        private readonly IHotAirBalloonNotificationImpressionRepository _notificationImpressionRepository;

        /// <summary>
        /// Created only when at least one spot exists; each SwapAlerts resets it to the shown
        /// spot's rotation rate.
        /// </summary>
        private GameTimer _gameTimer;

        /// <summary>
        /// Position of the shown spot; -1 before the first rotation so the first NextAlert lands on
        /// 0.
        /// </summary>
        private int _alertIndex;

        /// <summary>
        /// The view currently in the swipe container, or null when none is shown;
        /// RemoveCurrentAlert takes it out before another is added.
        /// </summary>
        private IContentView CurrentSpotView { get; set; }

        public override bool HasFastInitialization => true;

        public HotAirBalloonContentController(IHotAirBalloonControlsComponent hotAirBalloonControlsComponent,
            IFeaturesFetcher featuresFetcher,
            IFeaturedViewProvider viewProvider,
            IFeaturedSystemViewDecorator featuredSystemViewDecorator,
            IFeatureWorkflowProcessor featureWorkflowProcessor,
            IAlertSpotManager alertSpotManager,
            IFeatureExpirationObserver featureExpirationObserver,
            FeaturedSystemEventAggregator featuredSystemEventAggregator,
            IFeaturedSystemRepository featuredSystemRepository,
            IAlertSpotImpressionRepository impressionRepository,
            IAlertSpotLinkActionCustomHandler alertSpotLinkActionCustomHandler,
            IHotAirBalloonRedDotNotification redDotNotification,
            IHotAirBalloonNotificationImpressionRepository notificationImpressionRepository)
        {
            _hotAirBalloonControlsComponent = hotAirBalloonControlsComponent;
            _featuresFetcher = featuresFetcher;
            _viewProvider = viewProvider;
            _featuredSystemViewDecorator = featuredSystemViewDecorator;
            _alertSpotManager = alertSpotManager;
            _featureWorkflowProcessor = featureWorkflowProcessor;
            _featureExpirationObserver = featureExpirationObserver;
            _featuredSystemEventAggregator = featuredSystemEventAggregator;
            _featuredSystemRepository = featuredSystemRepository;
            _impressionRepository = impressionRepository;
            _alertSpotLinkActionCustomHandler = alertSpotLinkActionCustomHandler;
            _redDotNotification = redDotNotification;
            _notificationImpressionRepository = notificationImpressionRepository;

            _alertSpots = new List<AlertSpot>();
        }

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // Spots are awaited one at a time so the list keeps fetch order; the token check after
            // each one ends the loop if the controller was stopped meanwhile, and then no handlers
            // or timer are set up.
            var featureModels = _featuresFetcher.Fetch(PredefinedTriggeringParams.HotAirBalloon);
            foreach (var featureModel in featureModels)
            {
                await AddAlertSpotAsync(featureModel);

                if (StopToken.IsCancellationRequested)
                {
                    return;
                }
            }

            // Dots, red dot, subscriptions and timer run only after every spot is built, so the
            // handlers are attached to a fully built list.
            ShowPagesDots();
            ShowAndSetRedDotNotification();

            _featureExpirationObserver.FeatureExpired += OnFeatureExpired;
            // The same expiry can arrive from the observer and from the aggregator; both reach the
            // ulong overload, where a later call finds the spot already gone and does nothing.
            _featuredSystemEventAggregator.FeatureExpired.Subscribe(OnFeatureExpired);
            _alertSpotManager.AlertSpotEnabled += OnAlertSpotEnabled;
            _alertSpotManager.AlertSpotDisabled += OnAlertSpotDisabled;
            _featureWorkflowProcessor.ImpressionSent += OnImpressionSent;
            _hotAirBalloonControlsComponent.Swiped += OnSwiped;

            // Must follow the spot loop because the timer is created only when the list is not
            // empty.
            SetupGameTimer();
        }

        protected override void OnStop()
        {
            _alertSpotManager.AlertSpotEnabled -= OnAlertSpotEnabled;
            _alertSpotManager.AlertSpotDisabled -= OnAlertSpotDisabled;
            _featureExpirationObserver.FeatureExpired -= OnFeatureExpired;
            _featuredSystemEventAggregator.FeatureExpired.Unsubscribe(OnFeatureExpired);
            _featureWorkflowProcessor.ImpressionSent -= OnImpressionSent;
            _hotAirBalloonControlsComponent.Swiped -= OnSwiped;

            // The timer is null when no spots were built.
            if (_gameTimer != null)
            {
                _gameTimer.Elapsed -= OnRotateAlertsCarousel;
            }

            if (CurrentSpotView != null)
            {
                _hotAirBalloonControlsComponent.RemoveContentFromSwipeContainer(CurrentSpotView.Content);
                CurrentSpotView = null;
            }

            // Spot views are disposed here because the swipe container only hides content it
            // removes.
            foreach (var alertSpot in _alertSpots)
            {
                alertSpot.View.Dispose();
            }

            _alertSpots.Clear();
        }

        protected override void OnDispose()
        {
            _featureExpirationObserver.Dispose();
        }

        /// <summary>
        /// Alert spot manager toggles apply to every spot's facade at once through
        /// SetAlertSpotDisabled.
        /// </summary>
        private void OnAlertSpotEnabled()
        {
            SetAlertSpotDisabled(false);
        }

        private void OnAlertSpotDisabled()
        {
            SetAlertSpotDisabled(true);
        }

        private void OnFeatureExpired(FeatureModel feature)
        {
            // Delegates to the id overload so both expiry sources share one removal path.
            OnFeatureExpired(feature.Id);
        }

        /// <summary>
        /// featureId is matched against each spot's link feature, while the paired impression
        /// feature id is what gets recorded and cleared from the red dot.
        /// </summary>
        private void OnImpressionSent(ulong featureId)
        {
            var alertSpot = _alertSpots.FirstOrDefault(item => item.Facade.LinkFeatureId == featureId);
            if (alertSpot != null)
            {
                var impressionFeatureId = alertSpot.Facade.ImpressionModel.FeatureId;
                // Recording the impression id keeps AddAlertSpotAsync from adding a red-dot entry
                // for this spot the next time the carousel is built.
                _notificationImpressionRepository.TryAdd(impressionFeatureId);
                
                ProcessRedDotNotificationByFeatureId(impressionFeatureId);
            }
        }

        private void OnSwiped(SwipeDirection swipeDirection)
        {
            
            // A left swipe advances and any other direction goes back; both then show the spot at
            // the new index and redraw the dots.
            if (swipeDirection == SwipeDirection.Left)
            {
                NextAlert();
            }
            else
            {
                PreviousAlert();
            }

            SwapAlerts();
            RecalculateDots();
        }

        /// <summary>
        /// A timer tick advances like a left swipe, and SwapAlerts then resets the timer to the new
        /// spot's rotation rate.
        /// </summary>
        private void OnRotateAlertsCarousel()
        {
            NextAlert();
            SwapAlerts();
            RecalculateDots();
        }

        /// <summary>
        /// The id is checked against both ids a spot carries, its impression feature and its link
        /// feature, so either one expiring removes the spot.
        /// </summary>
        private void OnFeatureExpired(ulong featureId)
        {
            // If link has expired & removed
            var alertSpot = _alertSpots.FirstOrDefault(item => item.Facade.ImpressionModel.FeatureId == featureId);
            if (alertSpot != null)
            {
                RemoveAlertSpot(alertSpot);
            }

            // If impression has expired & removed
            var alertSpotByLinkId = _alertSpots.FirstOrDefault(item => item.Facade.LinkFeatureId == featureId);
            if (alertSpotByLinkId != null)
            {
                RemoveAlertSpot(alertSpotByLinkId);
                // When a link match is removed, its paired impression feature is also expired in
                // the repository; an impression match leaves the repository alone.
                _featuredSystemRepository.Expire(alertSpotByLinkId.Facade.ImpressionModel.FeatureId);
            }
        }

        private void RemoveAlertSpot(AlertSpot alertSpot)
        {
            _alertSpots.Remove(alertSpot);

            // Only when the last spot goes is the shown view taken out of the container; otherwise
            // it stays until the next swap.
            if (_alertSpots.Count < 1)
            {
                RemoveCurrentAlert();
                CurrentSpotView = null;
            }

            // ShowPagesDots does nothing for an empty list, so the previous dot state stays.
            ShowPagesDots();

            // Drops this spot's red-dot entry, if it has one, and updates or hides the counter.
            ProcessRedDotNotificationByFeatureId(alertSpot.Facade.ImpressionModel.FeatureId);
        }

        private async Task AddAlertSpotAsync(FeatureModel feature)
        {
            // On cancellation or a dead controller a completed result is disposed so the built
            // view is not kept.
            var contentResult = await _viewProvider.GetAsync(feature.RenderingModel, StopToken);
            if (contentResult.IsCancelled || IsControllerDead)
            {
                contentResult.DisposeIfCompleted();
                return;
            }

            var contentView = contentResult.Result;

            var parameters = new FeatureComponentsBinderParameters(true);
            // The link action custom handler is the only custom handler passed when binding the
            // spot's components.
            parameters.CustomHandlers = new IComponentActionHandler[] { _alertSpotLinkActionCustomHandler };

            await _featuredSystemViewDecorator.DecorateContentAsync(contentView, feature, this, StopToken, parameters);

            if (IsControllerDead)
            {
                return;
            }

            var facade = new AlertSpotComponentFacade(feature);
            var alertSpot = new AlertSpot(facade, contentView);
            _alertSpots.Add(alertSpot);

            // Registers the feature for expiry so OnFeatureExpired can later remove this spot.
            _featureExpirationObserver.AddFeature(feature);

            // A red-dot entry is added only when the link feature is in the repository with zero
            // impressions and its impression feature was not already recorded by OnImpressionSent;
            // the entry is keyed by the impression feature id.
            if (_featuredSystemRepository.TryGet(facade.LinkFeatureId, out var impressionFeatureModel)
                && impressionFeatureModel.Impressions == 0
                && !_notificationImpressionRepository.Contains(facade.ImpressionModel.FeatureId))
            {
                _redDotNotification.AddFeatureById(facade.ImpressionModel.FeatureId);
            }
        }

        private void SetupGameTimer()
        {
            if (_alertSpots.Count > 0)
            {
                _alertIndex = -1;
                var pulse = Canvas.Game.FramePulse;
                // Its Elapsed handler drives rotation; the real interval for each spot is set
                // later through ResetTo in SwapAlerts.
                _gameTimer = new GameTimer(0, 0, pulse);
                _gameTimer.Elapsed += OnRotateAlertsCarousel;
            }
        }

        private void SwapAlerts()
        {
            // With no spots there is nothing to index.
            if (_alertSpots.Count < 1)
            {
                return;
            }

            RemoveCurrentAlert();
            var alert = _alertSpots[_alertIndex];
            // HandleImpression is async void and not awaited, so the view is added before
            // impression processing finishes.
            HandleImpression(alert);

            CurrentSpotView = alert.View;
            _hotAirBalloonControlsComponent.AddContentToSwipeContainer(CurrentSpotView.Content);

            // Each spot sets its own display time, e.g. a 3.5 second RotationRate becomes
            // ResetTo(3500).
            var resetToMilliseconds = alert.Facade.RotationRate.TotalMilliseconds;
            _gameTimer.ResetTo((float)resetToMilliseconds);
        }

        /// <summary>
        /// Wraps forward, e.g. with 4 spots index 3 goes to 0, and -1 goes to 0.
        /// </summary>
        private void NextAlert()
        {
            _alertIndex++;
            if (_alertIndex >= _alertSpots.Count)
            {
                _alertIndex = 0;
            }
        }

        /// <summary>
        /// Wraps backward: index 0, or -1 before the first rotation, goes to Count - 1.
        /// </summary>
        private void PreviousAlert()
        {
            _alertIndex--;
            if (_alertIndex < 0)
            {
                _alertIndex = _alertSpots.Count - 1;
            }
        }

        private void RemoveCurrentAlert()
        {
            if (CurrentSpotView != null)
            {
                _hotAirBalloonControlsComponent.RemoveContentFromSwipeContainer(CurrentSpotView.Content);
            }
        }

        /// <summary>
        /// Dot count is clamped to the dot nodes available, e.g. 7 spots with 5 dot nodes shows 5
        /// dots, while 3 spots shows 3.
        /// </summary>
        private void ShowPagesDots()
        {
            var alertSpotsCount = _alertSpots.Count;
            if (alertSpotsCount > 0)
            {
                var maxDotsOnPageNumber = _hotAirBalloonControlsComponent.MaxDotsOnPageNumber;
                var dotsToShow = alertSpotsCount > maxDotsOnPageNumber ? maxDotsOnPageNumber : alertSpotsCount;
                _hotAirBalloonControlsComponent.ShowPagesDots(dotsToShow);
            }
        }

        private void RecalculateDots()
        {
            // With zero or one spot there is no dot or arrow to move.
            if (_alertSpots.Count <= 1)
            {
                return;
            }

            var totalAlerts = _alertSpots.Count;
            var maxDotsOnPage = _hotAirBalloonControlsComponent.MaxDotsOnPageNumber;
            var currentAlert = _alertIndex + 1;

            var dotsOnPageBasedOnAlerts = totalAlerts > maxDotsOnPage ? maxDotsOnPage : totalAlerts;
            // Number of spots on completely filled pages; any beyond it sit on a shorter last
            // page. With 7 spots and 5 dots it is 5.
            var minAlertsCountToFillAllPages = totalAlerts / dotsOnPageBasedOnAlerts * dotsOnPageBasedOnAlerts;

            // On the short last page the dots are shifted right so its spots fill the final dots.
            // With 7 spots and 5 dots: spot 3 gives dot 2, spot 6 gives 0 + (5 - 2) = 3, spot 7
            // gives 4.
            int currentDot = (currentAlert - 1) % dotsOnPageBasedOnAlerts;
            var isSecondPageSwapping = currentAlert > minAlertsCountToFillAllPages;
            var dotsCorrection =
                isSecondPageSwapping ? dotsOnPageBasedOnAlerts - (totalAlerts % dotsOnPageBasedOnAlerts) : 0;
            var currentDotCorrected = currentDot + dotsCorrection;

            _hotAirBalloonControlsComponent.SetActiveDotByIndex(currentDotCorrected);

            RecalculateArrows(totalAlerts, dotsOnPageBasedOnAlerts, currentAlert);
        }

        /// <summary>
        /// Both arrows are hidden first and then shown by page position; maxDotsOnPage here
        /// receives the clamped dots-per-page value from RecalculateDots.
        /// </summary>
        private void RecalculateArrows(int totalAlerts, int maxDotsOnPage, int currentAlert)
        {
            var minAlertsCountToFillAllPages = totalAlerts / maxDotsOnPage * maxDotsOnPage;

            _hotAirBalloonControlsComponent.HideRightArrow();

            _hotAirBalloonControlsComponent.HideLeftArrow();

            // If it's less or equal - then there are available alerts on a right page
            if (currentAlert <= minAlertsCountToFillAllPages)
            {
                // With 10 spots and 5 dots, spot 3 shows the right arrow and spot 7 does not; with
                // 7 spots and 5 dots, spots 1 to 5 show it; with 3 spots and 5 dot nodes neither
                // arrow shows.
                if (currentAlert <= minAlertsCountToFillAllPages - maxDotsOnPage || minAlertsCountToFillAllPages != totalAlerts)
                {
                    _hotAirBalloonControlsComponent.ShowRightArrow();
                }
            }

            // If it's greater - then there are available alerts on left page
            if (currentAlert > maxDotsOnPage)
            {
                _hotAirBalloonControlsComponent.ShowLeftArrow();
            }
        }

        /// <summary>
        /// Sends only when TryAdd on the impression repository succeeds, and a cancelled send
        /// removes the id again so a later showing can retry.
        /// </summary>
        private async void HandleImpression(AlertSpot alertSpot)
        {
            var impressionModel = alertSpot.Facade.ImpressionModel;
            var impressionId = impressionModel.FeatureId;
            if (_impressionRepository.TryAdd(impressionId))
            {
                var result = await _featureWorkflowProcessor.ProcessImpressionAsync(impressionModel, StopToken);
                if (result.IsCancelled)
                {
                    _impressionRepository.TryRemove(impressionId);
                }
            }
        }

        private void SetAlertSpotDisabled(bool disabled)
        {
            foreach (var alertSpot in _alertSpots)
            {
                alertSpot.Facade.Disabled = disabled;
            }
        }

        private void ShowAndSetRedDotNotification()
        {
            // With no pending entries the counter stays hidden.
            if(_redDotNotification.Count == 0)
            {
                return; 
            }    
            
            UpdateRedDotNotificationValue();
            _hotAirBalloonControlsComponent.ShowRedDotNotification();
        }

        private void ProcessRedDotNotificationByFeatureId(ulong featureId)
        {
            // A no-op for ids without a red-dot entry; otherwise the counter text is updated and
            // hidden once it reaches zero.
            if(_redDotNotification.HasNotificationForFeature(featureId))
            {
                _redDotNotification.RemoveFeatureById(featureId);

                UpdateRedDotNotificationValue();
                
                if(_redDotNotification.Count == 0)
                {
                    _hotAirBalloonControlsComponent.HideRedDotNotification();
                }
            }
        }

        private void UpdateRedDotNotificationValue()
        {
            var newNumberOfAlerts = _redDotNotification.Count;
            _hotAirBalloonControlsComponent.SetRedDotNotificationText(newNumberOfAlerts.ToString());
        }
    }
}
