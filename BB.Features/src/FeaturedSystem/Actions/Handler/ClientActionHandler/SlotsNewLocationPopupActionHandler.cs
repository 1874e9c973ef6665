/*
 * Handles OpenSideMenu by marking the slots new-location tooltip as available, then dispatching a
 * ShowSlotsNewLocationEvent that bubbles up from the source controller.
 */
namespace BB.Features.FeaturedSystem.Actions.Handler.ClientActionHandler
{
    using BB.Controllers;
    using BB.Features.Events.SidePanelEvents;
    using BB.Features.FeaturedSystem.Actions.Model;
    using BB.Features.SlotsNewLocation;
    using System.Threading.Tasks;

    public class SlotsNewLocationPopupActionHandler : IClientMethodHandler
    {
        private readonly ISlotsNewLocationTooltipSettings _tooltipSettings;
        private const MethodType SupportedType = MethodType.OpenSideMenu;


        public SlotsNewLocationPopupActionHandler(ISlotsNewLocationTooltipSettings tooltipSettings)
        {
            _tooltipSettings = tooltipSettings;
        }

        public bool CanHandle(MethodType methodType)
        {
            return methodType == MethodType.OpenSideMenu;
        }

        public Task HandleAsync(ClientMethodAction action, ControllerBase controllerBase, IViewContext viewContext)
        {
            // The flag is set before the event is dispatched, so anything reacting to the event
            // already sees the tooltip as available.
            _tooltipSettings.IsTooltipAvailable = true;
            controllerBase.DispatchBubblingEvent(new ShowSlotsNewLocationEvent());
            return Task.CompletedTask;
        }
    }
}
