/*
 * Registers the lobby sounds controller, its content view, and one service instance per lifetime
 * scope tagged "Authenticated".
 */
using BB.Features.Composition.Infra;
using BB.Features.LobbySounds.Services;
using BB.Features.LobbySounds.Views;
using Ioc;

namespace BB.Features.LobbySounds
{
    public class LobbySoundsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<LobbySoundsController>();
            builder.Register<ILobbySoundsService, LobbySoundsService>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.RegisterContentView<ILobbySoundsView, LobbySoundsView>();
        }
    }
}
