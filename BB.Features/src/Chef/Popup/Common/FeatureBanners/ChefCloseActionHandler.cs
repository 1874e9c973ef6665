/*
 * Handles one action type, fixed at construction. It dispatches a bubbling
 * CloseChefWithRedirectEvent carrying the action from the controller it was built for, and it does
 * not use the feature context.
 */
using BB.Controllers;
using BB.Features.Chef.Popup.Common.Events;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.Chef.Popup.Common.FeatureBanners
{
    internal class ChefCloseActionHandler : IChefCloseActionHandler
    {
        private readonly ControllerBase _controller;

        public ChefCloseActionHandler(ControllerBase controller, ActionType actionType)
        {
            _controller = controller;
            SupportedAction = actionType;
        }

        public ActionType SupportedAction { get; }

        public void HandleAction(ActionModel action, FeaturedSystem.IFeatureContext context)
        {
            _controller.DispatchBubblingEvent(new CloseChefWithRedirectEvent(action));
        }
    }
}
