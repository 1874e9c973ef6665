/*
 * Wraps another UI factory and registers each created view with the screen tracker when the view's
 * runtime class carries ScreenTrackingAttribute, using the attribute's screen name. Every create
 * overload forwards to the wrapped factory first and returns its result unchanged.
 */
using System.Reflection;
using BB.Assets;

namespace BB.ScreenTracking
{
    public class ScreenTrackingUiFactoryDecorator : IUiFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IScreenTracker _screenTracker;

        public ScreenTrackingUiFactoryDecorator(IUiFactory uiFactory, IScreenTracker screenTracker)
        {
            _uiFactory = uiFactory;
            _screenTracker = screenTracker;
        }

        public TView Create<TView>(bool initialize = true) where TView : IContentView
        {
            var view = _uiFactory.Create<TView>(initialize);
            TryTrackScreen(view);
            return view;
        }

        public TView Create<TView>(
            string path,
            bool initialize = true) where TView : IContentView
        {
            var view = _uiFactory.Create<TView>(path, initialize);
            TryTrackScreen(view);
            return view;
        }

        public bool TryCreate<TView>(out TView view,
            bool initialize = true) where TView : IContentView
        {
            // A view is tracked whenever a non-null one comes back, regardless of the boolean
            // result.
            var result = _uiFactory.TryCreate(out view, initialize);
            TryTrackScreen(view);
            return result;
        }

        public bool TryCreate<TView>(string path,
            out TView view,
            bool initialize = true) where TView : IContentView
        {
            var result = _uiFactory.TryCreate(path, out view, initialize);
            TryTrackScreen(view);
            return result;
        }

        private void TryTrackScreen(IContentView screen)
        {
            if (screen != null)
            {
                // The attribute is read from the runtime type, so the concrete view class decides
                // the screen name, not TView.
                var tracking = screen.GetType().GetTypeInfo().GetCustomAttribute<ScreenTrackingAttribute>();
                if (tracking != null)
                {
                    _screenTracker.AddScreen(screen, tracking.ScreenName);
                }
            }
        }
    }
}
