/*
 * A separate event bus type, so the gradual lobby flow can be registered and injected as its own
 * bus instance.
 */
using Core.Threading;
using BB.EventBus;
using Ioc;

namespace BB.App.GradualLobbyUi
{
    internal class GradualLobbyUiEventBus : EventBus.EventBus, IGradualLobbyUiEventBus
    {
        public GradualLobbyUiEventBus(IThreadEnvironment environment, IContainer container) : base(environment, container)
        {
        }
    }
}
