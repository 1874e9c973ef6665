/*
 * Base for top-panel widget controllers. On initialize it creates the view from the path the
 * resolver gives. On start it lets the subclass fill the view, attaches it to the canvas and
 * subscribes to its clicks, and on stop it undoes those last two steps in reverse order. Collapse
 * and expand events slide the view out or in, so subclasses only supply view setup and click
 * handling.
 */
namespace BB.Features.TopPanel.Widgets.Common
{
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.TopPanel.Widgets.Common.Event;
    using BB.Features.TopPanel.Widgets.Common.Views;

    public abstract class WidgetController<TWidgetView> : ControllerBase where TWidgetView : IWidgetView
    {
        private readonly IUiFactory _uiFactory;
        private readonly IWidgetViewPathResolver _pathResolver;

        /// <summary>
        /// Assigned in OnInitialize, so subclasses can rely on it from OnStart onward, including in
        /// InitializeView.
        /// </summary>
        protected TWidgetView View;

        protected WidgetController(IUiFactory uiFactory, IWidgetViewPathResolver pathResolver)
        {
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
        }

        protected override void OnInitialize()
        {
            View = _uiFactory.Create<TWidgetView>(_pathResolver.GetViewPath(), true);
        }

        protected override void OnStart()
        {
            InitializeView(View);
            Canvas.AddChild(View);
            View.Clicked += OnClicked;
        }

        protected override void OnStop()
        {
            View.Clicked -= OnClicked;
            Canvas.RemoveChild(View);
        }

        protected override void OnDispose()
        {
            View.Dispose();
        }

        /// <summary>
        /// Collapse switches state at once, while expand passes the MoveInAsync transition to
        /// HandleAsyncEvent. Both cases still fall through to the base handler.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is CollapseWidgetEvent)
            {
                View.MoveOut();
            }
            else if (e is ExpandWidgetEvent)
            {
                HandleAsyncEvent(new AsyncEvent(), (AsyncEvent _) => View.MoveInAsync());
            }

            return base.HandleEvent(e);
        }

        protected abstract void InitializeView(TWidgetView view);

        protected abstract void OnClicked();
    }
}
