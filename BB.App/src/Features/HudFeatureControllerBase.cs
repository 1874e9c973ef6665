/*
 * Base for feature controllers that return a FeatureResult. On initialization it builds a
 * TopPanelController from fixed appearance settings, gives it this controller's view context and
 * canvas, and adds it as a child controller.
 */
using BB.App.Panels.Top;
using BB.Controllers;

namespace BB.App.Features
{
    public abstract class HudFeatureControllerBase : ControllerWithResultBase<FeatureResult>
    {
        private readonly IControllerFactory _controllerFactory;

        protected HudFeatureControllerBase(IControllerFactory controllerFactory)
        {
            _controllerFactory = controllerFactory;
        }

        protected override void OnInitialize()
        {
            var topPanelParameters = new TopPanelController.Parameters(new TopPanelAppearanceConfiguration(true, true));
            var topPanelController = _controllerFactory.CreateEx<TopPanelController, TopPanelController.Parameters>(topPanelParameters).WithContext(ViewContext).WithCanvas(Canvas).Build();
            AddController(topPanelController);
        }

        protected override void OnDispose()
        {
        }
    }
}
