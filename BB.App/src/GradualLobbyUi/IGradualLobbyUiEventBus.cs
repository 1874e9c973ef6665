using BB.EventBus;

namespace BB.App.GradualLobbyUi
{
    /// <summary>
    /// The lobby's own event bus: lobby components announce themselves and are told when to add
    /// their controllers, in order.
    /// </summary>
    public interface IGradualLobbyUiEventBus : IEventBus
    {
    }
}
