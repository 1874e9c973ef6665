/*
 * Controls the map screen through its lifetime. OnInitialize builds the map view, sizes its
 * section containers to the section list and sets the starting scroll offset. OnStart puts the map
 * on the canvas and wires map, section and inventory events, then marks the map as ready. OnStop
 * undoes that wiring, and OnDispose saves the position for the next visit. City and milestone
 * clicks, edge reached or left changes and scroll requests are passed on as bubbling events or as
 * calls into the sections manager. Animations requested early wait on the ready signal before they
 * run.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.App.FeaturedSystemObserver;
using BB.App.Map.Assets;
using BB.App.Map.Events;
using BB.App.Map.Sections;
using BB.App.Map.Views;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Assets.Common;
using BB.Features.Communication;
using BB.Features.Events;
using BB.Features.Models.Collections;
using BB.Features.MapMilestones;
using BB.Features.MapMilestones.Analytics;
using BB.Features.Stars;
using BB.Features.User.Inventory.Collections;
using BB.Features.User.Inventory.CityTicket;
using BB.Features.Views.Generic;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using RemoteResources;
using XLog;

namespace BB.App.Map
{
    public class MapSectionsController : ControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("MapSectionsController");

        private readonly IMapContentFactory _contentFactory;
        private readonly IMapSectionsManager _mapSectionsManager;
        private readonly GameSession _gameSession;
        private readonly ICommonSounds _sounds;
        private readonly IReadOnlyList<MapSectionData> _sectionsData;
        private readonly IMapInitialPositionProvider _mapInitialPositionProvider;
        private readonly IFeatureSystemObserver _featureSystemObserver;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICollectionsEventProducer _collectionsEventProducer;
        private readonly IStarsProgressEventProducer _starsProgressEventProducer;
        private readonly ICityTicketEventProducer _cityTicketEventProducer;
        private readonly IMapMilestoneEventProducer _mapMilestoneEventProducer;
        private readonly IMapMilestoneAnalytics _mapMilestoneAnalytics;
        private readonly IMapAnimationFactory _mapAnimationFactory;
        private readonly MapEventAggregator _mapEventAggregator;
        private readonly BB.ScreenTracking.IScreenTracker _screenTracker;
        private readonly ITabCitySelector _tabCitySelector;
        private readonly MapSectionsParams _parameters;

        /// <summary>
        /// Completed in OnStart and cancelled in OnStop, so OnShowAnimation can wait for a started
        /// map. Because the TrySet calls do nothing on an already completed source, only the first
        /// of these outcomes counts.
        /// </summary>
        private readonly TaskCompletionSource<bool> _mapInitializedSource = new TaskCompletionSource<bool>();

        private IMapView _map;

        public class MapSectionsParams
        {
            public int CityId;
        }

        public MapSectionsController(MapSectionsParams parameters,
            IMapContentFactory contentFactory,
            IMapSectionsManager mapSectionsManager,
            GameSession gameSession,
            ICommonSounds sounds,
            IMapSectionEnumerator sectionEnumerator,
            IMapInitialPositionProvider mapInitialPositionProvider,
            IFeatureSystemObserver featureSystemObserver,
            IShowPopupCommand showPopupCommand,
            ICollectionsEventProducer collectionsEventProducer,
            IStarsProgressEventProducer starsProgressEventProducer,
            ICityTicketEventProducer cityTicketEventProducer,
            IMapMilestoneEventProducer mapMilestoneEventProducer,
            IMapMilestoneAnalytics mapMilestoneAnalytics,
            IMapAnimationFactory mapAnimationFactory,
            MapEventAggregator mapEventAggregator,
            BB.ScreenTracking.IScreenTracker screenTracker,
            ITabCitySelector tabCitySelector)
        {
            _parameters = parameters;
            _contentFactory = contentFactory;
            _mapSectionsManager = mapSectionsManager;
            _gameSession = gameSession;
            _sounds = sounds;
            // The section list is fetched once here and reused for the container count and the
            // initial position.
            _sectionsData = sectionEnumerator.GetSections();
            _mapInitialPositionProvider = mapInitialPositionProvider;
            _featureSystemObserver = featureSystemObserver;
            _showPopupCommand = showPopupCommand;
            _collectionsEventProducer = collectionsEventProducer;
            _cityTicketEventProducer = cityTicketEventProducer;
            _mapMilestoneEventProducer = mapMilestoneEventProducer;
            _mapMilestoneAnalytics = mapMilestoneAnalytics;
            _starsProgressEventProducer = starsProgressEventProducer;
            _mapAnimationFactory = mapAnimationFactory;
            _mapEventAggregator = mapEventAggregator;
            _screenTracker = screenTracker;
            _tabCitySelector = tabCitySelector;
        }

        protected override void OnInitialize()
        {
            _map = _contentFactory.CreateMap(Canvas.BoundingRect.Size());
            _screenTracker.AddScreen(_map, "Lobby");
            _map.CreateContainers(_sectionsData.Count);
            // The start offset depends on the city given in the parameters, the user's current
            // level, the section list and the canvas size.
            float initialPosition =
                _mapInitialPositionProvider.GetMapPosition(_parameters.CityId, _gameSession.UserInventory.LevelInfo.Level, _sectionsData, Canvas.BoundingRect.Size());
            _map.CurrentOffset = initialPosition;
            _mapSectionsManager.Initialize(_map, DisposeToken);
            // The tab selector gets the map content node so its keyboard filters see key events on
            // the map.
            _tabCitySelector.Initialize(_map.Content);
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_map);
            _mapSectionsManager.SectionLoadFailed += OnSectionLoadFailed;
            _mapSectionsManager.CityClicked += OnCityClicked;
            _mapSectionsManager.MapMilestoneClicked += OnMilestoneClicked;
            _map.TopLeft += OnTopLeft;
            _map.TopReached += OnTopReached;
            _map.BottomLeft += OnBottomLeft;
            _map.BottomReached += OnBottomReached;
            _map.SectionsVisibilityChanged += OnSectionsVisibilityChanged;

            _collectionsEventProducer.Added += OnCollectionItemAdded;
            _starsProgressEventProducer.StarsAdded += OnStarsAdded;
            _cityTicketEventProducer.Added += OnCityUnlocked;
            _mapMilestoneEventProducer.MilestoneUpdated += OnMapMilestoneUpdated;

            // Reports the starting edge state once, so listeners need no scroll to learn it. Top
            // is checked first, so a map that is both at top and bottom reports only
            // TopReachedEvent.
            if (_map.AtTop)
                DispatchBubblingEvent(new TopReachedEvent());
            else if (_map.AtBottom)
                DispatchBubblingEvent(new BottomReachedEvent());
            _mapEventAggregator.ShowAnimation.Subscribe(OnShowAnimation);
            _mapEventAggregator.ScrollToCity.Subscribe(OnScrollToCity);

            // Runs the visibility handler once for the current range, so the tab selector and
            // section loading match the initial offset.
            OnSectionsVisibilityChanged(_map.CurrentVisibleRange);

            _tabCitySelector.CityEntered += OnCityEntered;
            
            // Set last, after every subscription, so waiting animations resume only on a fully
            // wired map.
            _mapInitializedSource.TrySetResult(true);
        }

        protected override void OnStop()
        {
            // The map leaves the canvas and any running scroll is stopped before the handlers from
            // OnStart are detached.
            Canvas.RemoveChild(_map, ComponentRemoveMode.ByIndex);
            _map.CancelScroll();
            _map.TopLeft -= OnTopLeft;
            _map.TopReached -= OnTopReached;
            _map.BottomLeft -= OnBottomLeft;
            _map.BottomReached -= OnBottomReached;
            _map.SectionsVisibilityChanged -= OnSectionsVisibilityChanged;
            _mapSectionsManager.CityClicked -= OnCityClicked;
            _mapSectionsManager.MapMilestoneClicked -= OnMilestoneClicked;
            _mapSectionsManager.SectionLoadFailed -= OnSectionLoadFailed;
            _collectionsEventProducer.Added -= OnCollectionItemAdded;
            _starsProgressEventProducer.StarsAdded -= OnStarsAdded;
            _cityTicketEventProducer.Added -= OnCityUnlocked;
            _mapMilestoneEventProducer.MilestoneUpdated -= OnMapMilestoneUpdated;
            _mapEventAggregator.ShowAnimation.Unsubscribe(OnShowAnimation);
            _mapEventAggregator.ScrollToCity.Unsubscribe(OnScrollToCity);
            _tabCitySelector.CityEntered -= OnCityEntered;
            // If start never completed the source, this makes waiting animations fail with a
            // cancellation that OnShowAnimation discards.
            _mapInitializedSource.TrySetCanceled();
            _featureSystemObserver.ClearHandling();
        }

        protected override void OnDispose()
        {
            // The offset and visible range are saved before the map is disposed, because they are
            // read from it.
            _mapInitialPositionProvider.LastPosition = _map.CurrentOffset;
            _mapInitialPositionProvider.LastVisibleRange = _map.CurrentVisibleRange;
            _mapSectionsManager.Deinitialize();
            _map.Dispose();
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Map scroll events stop here whether or not they were handled. The base handler only
            // sees other events.
            if (e is IMapScrollEvent)
                return HandleMapScrollEvent((IMapScrollEvent) e);
            return base.HandleEvent(e);
        }

        private void OnCityEntered(int cityId)
        {
            // Keyboard entry has no click point, so a zero position is passed to the shared click
            // path.
            OnCityClicked(cityId, Vector2D.Zero);
        }

        private void OnCollectionItemAdded(CollectionItem collectionItem)
        {
            // The city is reached through the item's tier collection.
            _mapSectionsManager.UpdateCityAchievements(collectionItem.TierCollection.Collection.CityId);
        }

        private void OnStarsAdded(int cityId, long amount)
        {
            _mapSectionsManager.UpdateCityAchievements(cityId);
        }

        private void OnCityUnlocked(int cityId)
        {
            // An unlocked city gets both its labels and its road refreshed.
            _mapSectionsManager.UpdateCityLabels(cityId);
            _mapSectionsManager.UpdateCityRoad(cityId);
        }

        private void OnMapMilestoneUpdated(int milestoneId)
        {
            _mapSectionsManager.UpdateMapMilestone(milestoneId);
        }

        private async void OnShowAnimation(MapAnimationContext context)
        {
            // The stop token is taken before awaiting, so the catch tests the token of this run
            // even if the controller stops meanwhile.
            var token = StopToken;
            try
            {
                await _mapInitializedSource.Task;
                using (var animation = _mapAnimationFactory.Create(context))
                {
                    // The check runs after the animation is created, so a controller stopped while
                    // waiting disposes the animation without running it.
                    token.ThrowIfCancellationRequested();
                    await animation.AnimateAsync(_map);
                    // The context is marked ended only when the animation completes. A cancelled
                    // or failed run skips this.
                    context.SetEnded();
                }
            }
            catch (OperationCanceledException)
            {
                // A cancellation is swallowed only when the controller has stopped. Any other one
                // is rethrown from this async void method.
                if (token.IsCancellationRequested)
                    return;
                throw;
            }
        }

        private void OnCityClicked(int id, Vector2D position)
        {
            _sounds.PlayButtonSound();
            DispatchBubblingEvent(new CityClickedEvent(id, position));
        }

        private void OnMilestoneClicked(int id)
        {
            _mapMilestoneAnalytics.ReportMilestoneClicked(id);
            DispatchBubblingEvent(new OpenMapMilestoneEvent(id));
        }

        private void OnScrollToCity(int cityId)
        {
            _mapSectionsManager.ScrollToCity(cityId);
        }

        /// <summary>
        /// The tab selector gets the new range before section loading is awaited, so keyboard
        /// navigation uses it at once.
        /// </summary>
        private async void OnSectionsVisibilityChanged(IntRange sectionsRange)
        {
            _tabCitySelector.OnSectionsVisibilityChanged(sectionsRange);
            await _mapSectionsManager.OnSectionsVisibilityChangedAsync(sectionsRange, true);
        }

        private async void OnSectionLoadFailed(Exception exception)
        {
            // Only low disk space failures show a popup. Other load failures are ignored here.
            if (exception is RemoteResourceLowDiskSpaceException)
                await _showPopupCommand.CreateAndShowPopupAsync<ILowSpaceErrorPopup, ErrorPopupResult>(this);
        }

        private void OnTopLeft()
        {
            Log.Trace("OnTopLeft");
            DispatchBubblingEvent(new TopLeftEvent());
        }

        private void OnTopReached()
        {
            Log.Trace("OnTopReached");
            DispatchBubblingEvent(new TopReachedEvent());
        }

        private void OnBottomLeft()
        {
            Log.Trace("OnBottomLeft");
            DispatchBubblingEvent(new BottomLeftEvent());
        }

        private void OnBottomReached()
        {
            Log.Trace("OnBottomReached");
            DispatchBubblingEvent(new BottomReachedEvent());
        }

        /// <summary>
        /// Returns true only for a ScrollToCityEvent whose city the sections manager scrolled to.
        /// Scroll buttons move the map but still return false, and directions other than Top or
        /// Bottom do nothing.
        /// </summary>
        private bool HandleMapScrollEvent(IMapScrollEvent e)
        {
            if (e is ScrollClickedEvent)
            {
                switch (((ScrollClickedEvent)e).Direction)
                {
                    case BB.Features.Views.AnimationDirection.Top:
                        _map.ScrollUp();
                        break;
                    case BB.Features.Views.AnimationDirection.Bottom:
                        _map.ScrollDown();
                        break;
                }
            }
            if (e is ScrollToCityEvent)
            {
                var cityId = ((ScrollToCityEvent) e).CityId;
                if (_mapSectionsManager.ScrollToCity(cityId))
                    return true;
            }
            return false;
        }
    }
}
