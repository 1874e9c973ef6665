/*
 * Turns the featured system's CustomFeature action into a bubbling BeePurchasePopupCloseEvent
 * dispatched from the given controller, which BeePurchaseController handles by completing with the
 * default, zero lives result.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Purchase
{
    internal class BeePurchasePopupCloseActionHandler : IBeePurchasePopupCloseActionHandler
    {
        private readonly ControllerBase _controller;

        public BeePurchasePopupCloseActionHandler(ControllerBase controller)
        {
            _controller = controller;
        }

        public ActionType SupportedAction => ActionType.CustomFeature;

        public void HandleAction(ActionModel action, IFeatureContext context)
        {
            _controller.DispatchBubblingEvent(new BeePurchasePopupCloseEvent());
        }
    }
}
