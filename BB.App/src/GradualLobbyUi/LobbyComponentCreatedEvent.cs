/*
 * Event a waiting wrapper raises on start to announce its component order to the coordinating
 * controller.
 */
using BB.EventBus;

namespace BB.App.GradualLobbyUi
{
    public class LobbyComponentCreatedEvent : IEventBusEvent
    {
        public readonly LobbyComponentsOrder ComponentOrder;

        public LobbyComponentCreatedEvent(LobbyComponentsOrder componentOrder)
        {
            ComponentOrder = componentOrder;
        }
    }
}
