/*
 * Registers the fake-daub provider and converter with the IoC container, and also exposes the
 * provider as a module collector.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.FakeDaub.Common;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomBasis.FakeDaub
{
    internal class FakeDaubModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // One provider instance per lifetime scope tagged "Bingo", so the collector and its
            // consumers share the same InfoModel.
            builder.Register<IFakeDaubInfoProvider, FakeDaubInfoProvider>().
                As<IModuleCollector>().
                InstancePerMatchingLifetimeScope("Bingo");
            
            builder.Register<IFakeDaubDataConverter, FakeDaubDataConverter>();
        }
    }
}
