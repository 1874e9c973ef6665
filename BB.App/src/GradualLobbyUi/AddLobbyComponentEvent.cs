/*
 * Event carrying a lobby component order, raised to add that component's controller synchronously
 * after its gradual turn has already passed.
 */
using BB.EventBus;

namespace BB.App.GradualLobbyUi
{
    public class AddLobbyComponentEvent : IEventBusEvent
    {
        public readonly LobbyComponentsOrder ComponentOrder;

        public AddLobbyComponentEvent(LobbyComponentsOrder componentOrder)
        {
            ComponentOrder = componentOrder;
        }
    }
}
