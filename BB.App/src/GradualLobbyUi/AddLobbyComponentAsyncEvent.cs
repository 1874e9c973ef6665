/*
 * Event carrying a lobby component order, raised and awaited so that component's controller is
 * created asynchronously.
 */
using BB.EventBus;

namespace BB.App.GradualLobbyUi
{
    public class AddLobbyComponentAsyncEvent : IEventBusAsyncEvent
    {
        public readonly LobbyComponentsOrder ComponentOrder;

        public AddLobbyComponentAsyncEvent(LobbyComponentsOrder componentOrder)
        {
            ComponentOrder = componentOrder;
        }
    }
}
