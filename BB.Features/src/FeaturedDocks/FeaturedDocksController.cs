/*
 * Runs the featured dock for one city type. On start it preloads the dock's resource package,
 * subscribes to the dock completion events on the shared aggregator, initializes the collapsed
 * dock and then asks for it to be shown. The two docks then alternate. When the collapsed dock
 * completes, the expanded dock is initialized on first use behind an invisible overlay and then
 * shown. When the expanded dock completes, the collapsed one is requested again. Clicked items are
 * turned by type into feature-specific open events and bubbled up, and a hide event becomes a hide
 * request for the collapsed dock.
 */
using BB.Controllers;
using BB.Features.Chef.Popup;
using BB.Features.Chef.Domain.Models;
using BB.Features.City.Models;
using BB.Features.Events;
using BB.Features.FeaturedDocks.Events;
using BB.Features.FeaturedDocks.Models;
using BB.Features.MetaChallenge.Common;
using BB.Features.Pvp.Common;
using BB.Features.Resources.Loader;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;

namespace BB.Features.FeaturedDocks
{
    public class FeaturedDocksController : ControllerBase
    {
        private readonly CityType _cityType;
        private readonly IFeaturedDockControllersInitializer _featuredDockControllersInitializer;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly FeaturedDockEventAggregator _featuredDockEventAggregator;

        public FeaturedDocksController(FeaturedDockControllerParameters parameters,
            IFeaturedDockControllersInitializer featuredDockControllersInitializer,
            IOverlayFactory overlayFactory,
            IPreloadResourcesCommand preloadResourcesCommand,
            FeaturedDockEventAggregator featuredDockEventAggregator)
        {
            _cityType = parameters.CityType;
            _featuredDockControllersInitializer = featuredDockControllersInitializer;
            _overlayFactory = overlayFactory;
            _preloadResourcesCommand = preloadResourcesCommand;
            _featuredDockEventAggregator = featuredDockEventAggregator;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Async void, so failures are not returned to the caller. Nothing is subscribed or
        /// initialized unless the preload succeeds and the controller has not been stopped
        /// meanwhile.
        /// </summary>
        protected override async void OnStart()
        {
            var isStartVerified =
                await _preloadResourcesCommand.ExecuteAsync(PackageAttributes.Checkpoints.Features_FeaturedDock, ViewContext, StopToken);

            // If the stop token fired during the preload, returning here keeps handlers from being
            // attached after OnStop already ran, since nothing would remove them later.
            if (StopToken.IsCancellationRequested)
            {
                return;
            }

            if (!isStartVerified)
            {
                return;
            }

            // Subscribing comes before the collapsed dock is initialized and shown, so a
            // completion raised by that dock is not missed.
            _featuredDockEventAggregator.CollapsedFeaturedDockCompleted.Subscribe(OnCollapsedFeaturedDockCompleted);
            _featuredDockEventAggregator.ExpandedFeaturedDockCompleted.Subscribe(OnExpandedFeaturedDockCompleted);
            
            await _featuredDockControllersInitializer.InitializeCollapsedDockAsync(this, _cityType, StopToken);
            
            // Raised only after initialization has finished, so the show request reaches a dock
            // that is ready.
            _featuredDockEventAggregator.ShowCollapsedFeaturedDockRequested.Raise();
        }

        protected override void OnStop()
        {
            // Removes the two handlers that OnStart adds. If OnStart returned early, the handlers
            // were never added here.
            _featuredDockEventAggregator.CollapsedFeaturedDockCompleted.Unsubscribe(OnCollapsedFeaturedDockCompleted);
            _featuredDockEventAggregator.ExpandedFeaturedDockCompleted.Unsubscribe(OnExpandedFeaturedDockCompleted);
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Returning true marks the event as consumed here. Any other event falls through to the
        /// base controller.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is HideFeaturedDockEvent)
            {
                _featuredDockEventAggregator.HideCollapsedFeaturedDockRequested.Raise();
                return true;
            }
            
            if (e is FeaturedDockItemClickedEvent featuredDockItemClickedEvent)
            {
                HandleItemClicked(featuredDockItemClickedEvent.Item);
                return true;
            }

            return base.HandleEvent(e);
        }
        
        /// <summary>
        /// Every click produces exactly one bubbled event. For example, a Blast item with SubTypeId
        /// 2 becomes OpenSaveUpGameEvent(id, (SaveUpGameType)2, expired).
        /// </summary>
        private void HandleItemClicked(Item item)
        {
            IEvent featuredItemHandlingEvent;
            switch (item.Type)
            {
                case ItemType.Chef:
                    featuredItemHandlingEvent =
                        new OpenChefEvent(new ChefLinkAction(ChefLink.OpenRestaurant, item.Id),
                            Features.Chef.Popup.ChefOpenSource.FeaturedDock);
                    break;
                case ItemType.Album:
                    featuredItemHandlingEvent = new OpenAlbumEvent(item.Id);
                    break;
                case ItemType.MetaChallenge:
                    // SubTypeId is cast straight to the enum with no range check.
                    featuredItemHandlingEvent = new OpenMetaChallengeEvent(item.Id, (MetaChallengeType) item.SubTypeId, item.IsExpired);
                    break;
                case ItemType.PlayerTournament:
                    featuredItemHandlingEvent = new OpenPlayerTournamentEvent(item.Id, item.StringId);
                    break;
                // All of these item types share one save-up game event and are told apart only by
                // SubTypeId.
                case ItemType.ScratchCards:
                case ItemType.Blast:
                case ItemType.Dice:
                case ItemType.Coloring:
                case ItemType.HiddenObjects:
                case ItemType.PickPack:
                case ItemType.Craft:
                case ItemType.PickCrab:
                    featuredItemHandlingEvent = new OpenSaveUpGameEvent(item.Id, (SaveUpGameType) item.SubTypeId, item.IsExpired);
                    break;
                case ItemType.Pvp:
                    featuredItemHandlingEvent = new OpenPvpEvent(item.Id, item.IsExpired);
                    break;
                // Any type not listed above, including a newly added one, opens the city postcard
                // for the item id.
                default:
                    featuredItemHandlingEvent = new ShowCityPostcardEvent(item.Id);
                    break;
            }
                
            // Bubbled so that a controller higher in the hierarchy opens the target feature.
            DispatchBubblingEvent(featuredItemHandlingEvent);
        }

        /// <summary>
        /// The expanded dock is built only once, on the first collapse completion. Later
        /// completions skip straight to the show request.
        /// </summary>
        private async void OnCollapsedFeaturedDockCompleted()
        {
            if (!_featuredDockControllersInitializer.IsExpandedDockInitialized)
            {
                // The invisible overlay stays up only while the initialization is awaited. The
                // using block disposes it even if that await throws.
                using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
                {
                    await _featuredDockControllersInitializer.TryInitializeExpandedDockAsync(this, _cityType, StopToken);
                }
            }
            
            // Raised after the first-time initialization returns, or at once if it already ran.
            _featuredDockEventAggregator.ShowExpandedFeaturedDockRequested.Raise();
        }
        
        /// <summary>
        /// Finishing the expanded dock hands control back to the collapsed dock, which closes the
        /// loop.
        /// </summary>
        private void OnExpandedFeaturedDockCompleted()
        {
            _featuredDockEventAggregator.ShowCollapsedFeaturedDockRequested.Raise();
        }
    }
}
