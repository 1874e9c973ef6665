/*
 * Shows a single anchor view that points toward the island holding the player's last unlocked
 * city, and scrolls to that island when the anchor is clicked. The view is created once at
 * initialization. On start it is attached to the canvas and wired to clicks, city ticket additions
 * and scroll offset changes, and stop undoes this in reverse. Both a new city ticket and every
 * scroll offset change rerun the same placement logic in HandleAnchor.
 */
using System;
using BB.App.Facelift.World.Islands.Views;
using BB.Assets;
using BB.Controllers;
using BB.Features.Facelift.World.Islands;
using BB.Features.Facelift.World.Player;
using BB.Features.User.Inventory.CityTicket;
using BB.Features.Views;
using BB.Utils;

namespace BB.App.Facelift.World.Islands
{
    internal class IslandAnchorsController : ControllerBase
    {
        private readonly IIslandsScrollControl _control;
        private readonly IIslandsViewFactory _viewFactory;
        private readonly IIslandFacade _islandFacade;
        private readonly IPlayerProgressionFacade _playerProgressionFacade;
        private readonly ICityTicketEventProducer _cityTicketEventProducer; 
        private readonly WorldEventAggregator _eventAggregator;

        private IIslandAnchorsView _view;

        public IslandAnchorsController(IIslandsScrollControl control, IIslandsViewFactory viewFactory, IIslandFacade islandFacade, IPlayerProgressionFacade playerProgressionFacade, ICityTicketEventProducer cityTicketEventProducer, WorldEventAggregator eventAggregator)
        {
            _control = control;
            _viewFactory = viewFactory;
            _islandFacade = islandFacade;
            _playerProgressionFacade = playerProgressionFacade;
            _cityTicketEventProducer = cityTicketEventProducer;
            _eventAggregator = eventAggregator;
        }
        
        protected override void OnInitialize()
        {
            _view = _viewFactory.CreateIslandAnchors();
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_view);
            
            _view.Clicked += OnClicked;
            _cityTicketEventProducer.Added += OnCityTicketAdded;
            _eventAggregator.IslandsScrollOffsetChanged.Subscribe(OnScrollOffsetChanged);
        }

        protected override void OnStop()
        {
            _view.Clicked -= OnClicked;
            _cityTicketEventProducer.Added -= OnCityTicketAdded;
            _eventAggregator.IslandsScrollOffsetChanged.Unsubscribe(OnScrollOffsetChanged);
            Canvas.RemoveChild(_view);
        }

        protected override void OnDispose()
        {
            _view.Dispose();
        }

        /// <summary>
        /// The ticket value is ignored. A new ticket can change which city is the last unlocked
        /// one, so the anchor is placed again.
        /// </summary>
        private void OnCityTicketAdded(int _)
        {
            HandleAnchor();
        }

        private void OnClicked()
        {
            var lastCityId = _playerProgressionFacade.LastUnlockedCityId;
            // If no island contains the last unlocked city, the click does nothing and the anchor
            // stays as it is.
            if (_islandFacade.TryGetIslandByCityId(lastCityId, out var island))
            {
                _control.TryFocusOnIsland(island.Index);    
                _view.Hide();
            }
        }

        private void OnScrollOffsetChanged(float _)
        {
            HandleAnchor();
        }

        /// <summary>
        /// Finds the island and the position of the last unlocked city on it, then picks a side
        /// from where that city lies relative to the scroll viewport. If the island lookup fails,
        /// the view is left untouched.
        /// </summary>
        private void HandleAnchor()
        {
            var lastCityId = _playerProgressionFacade.LastUnlockedCityId;
            
            if (_islandFacade.TryGetIslandByCityId(lastCityId, out var island))
            {
                var lastCityIndexOnIsland = island.CityIds.IndexOf(lastCityId);

                // When the scroll control gives no alignment for the city bounds, the side comes
                // from comparing island indices instead. For example, island 2 with island 4
                // visible gives Left, and island 5 with island 4 visible gives Right.
                if (!_control.TryGetCityBoundsAlignment(island.Index, lastCityIndexOnIsland, out var alignment))
                {
                    var visibleIslandIndex = _control.GetVisibleIslandIndex();
                    alignment = island.Index < visibleIslandIndex ? HorizontalAlignment.Left : HorizontalAlignment.Right;
                }

                // The alignment tells which side the city is on, and the anchor animates in from
                // the opposite direction. Any alignment other than Left or Right hides it.
                switch (alignment)
                {
                    case HorizontalAlignment.Left:
                        _view.Show(AnimationDirection.Right);
                        break;
                    case HorizontalAlignment.Right:
                        _view.Show(AnimationDirection.Left);
                        break;
                    default:
                        _view.Hide();
                        break;
                }
            }
        }        
    }
}
