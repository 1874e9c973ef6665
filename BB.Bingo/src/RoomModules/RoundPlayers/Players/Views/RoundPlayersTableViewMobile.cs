/*
 * Mobile version of the round-players table view, with no page buttons. A touch filter on the tap
 * area accepts touches inside the area's world rectangle and raises the close event for any other
 * event. A touch-up on the table also raises it. The filter handler does nothing while the view is
 * collapsed. Handlers subscribed in the constructor are removed in OnDispose before the base
 * cleanup.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Events.Filters;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Views
{
    internal class RoundPlayersTableViewMobile : RoundPlayersTableViewBase
    {

        private readonly ContainerNode _tapArea;

        private readonly NodeEventCallbackFilter _outOfViewEventFilter;

        public RoundPlayersTableViewMobile(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            ScreenSettings screenSettings)
            : base(rootNode, contentManager, screenSettings)
        {
            _tapArea = rootNode.FindByIdAndVerify<ContainerNode>("tap_area");

            // The predicate passes only touch events to the filter.
            _outOfViewEventFilter = new NodeEventCallbackFilter(e => e is AbstractTouchEvent);
            _tapArea.EventFilters.Add(_outOfViewEventFilter);
            _outOfViewEventFilter.EventPosted += OnTouchEventPosted;

            TableComponent.PointTouchUp += OnPointTouchUp;
        }

        protected override void OnDispose()
        {
            TableComponent.PointTouchUp -= OnPointTouchUp;

            _outOfViewEventFilter.EventPosted -= OnTouchEventPosted;
            _tapArea.EventFilters.Remove(_outOfViewEventFilter);

            base.OnDispose();
        }

        private void OnTouchEventPosted(Event e)
        {
            if (Collapsed)
            {
                return;
            }

            // The world position plus the local size gives the rectangle that the touch location
            // is tested against.
            var tableRect = new Rectangle(_tapArea.TransformModel.WorldTransform.Position,
                _tapArea.BoundingRect.Size());

            if (e is AbstractTouchEvent touch && tableRect.Contains(touch.Touch.Location))
            {
                // Accepting the event keeps touches inside the table from closing it.
                e.Accept();
            }
            else
            {
                RaiseCloseButtonClicked();
            }
        }

        private void OnPointTouchUp(Vector2D _) => RaiseCloseButtonClicked();
    }
}
