/*
 * Keeps a scrolling background view on the canvas while the controller runs and moves it with the
 * islands scroll. The view is created once in OnInitialize, then attached and subscribed in
 * OnStart. OnStop detaches and unsubscribes it, and the view is disposed only in OnDispose.
 */
using BB.App.Facelift.World.Islands.Views;
using BB.Assets;
using BB.Controllers;
using Monosyne.Components;

namespace BB.App.Facelift.World.Islands
{
    internal class IslandsBackgroundController : ControllerBase
    {
        private readonly IIslandsViewFactory _viewFactory;
        private readonly WorldEventAggregator _eventAggregator;
        private IIslandBackgroundView _view;

        public IslandsBackgroundController(IIslandsViewFactory viewFactory, WorldEventAggregator eventAggregator)
        {
            _viewFactory = viewFactory;
            _eventAggregator = eventAggregator;
        }

        protected override void OnInitialize()
        {
            _view = _viewFactory.CreateIslandBackground();
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_view);
            _eventAggregator.IslandsScrollOffsetChanged.Subscribe(_view.UpdateOffset);
        }

        protected override void OnStop()
        {
            _eventAggregator.IslandsScrollOffsetChanged.Unsubscribe(_view.UpdateOffset);
            // The view is disposed separately in OnDispose, and a later OnStart adds the same
            // _view back to the canvas.
            Canvas.RemoveChild(_view, ComponentRemoveMode.ViewOnly);
        }

        protected override void OnDispose()
        {
            _view.Dispose();
        }
    }
}
